// Stand-in for part of the AForge.Imaging library (not served here): pixel access shared by the
// filters and the blob counter. Images are 8 bpp grayscale (Format8bppIndexed with a gray
// palette) or 24/32 bpp colour, blue first in memory.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
    internal static class Pixels
    {
        public static int BytesPerPixel(PixelFormat format)
        {
            return Image.GetPixelFormatSize(format) / 8;
        }

        public static BitmapData Lock(Bitmap image, ImageLockMode mode)
        {
            return image.LockBits(new Rectangle(0, 0, image.Width, image.Height), mode, image.PixelFormat);
        }

        /// <summary>
        /// The locked rows, stride bytes each.
        /// </summary>
        public static byte[] Read(BitmapData data)
        {
            byte[] bytes = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static void Write(BitmapData data, byte[] bytes)
        {
            Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
        }

        public static byte[] Read(Bitmap image, out int stride)
        {
            BitmapData data = Lock(image, ImageLockMode.ReadOnly);
            stride = data.Stride;
            byte[] bytes = Read(data);
            image.UnlockBits(data);
            return bytes;
        }

        /// <summary>
        /// Bytes in a row of an image: rows are padded to a multiple of four.
        /// </summary>
        public static int Stride(int width, PixelFormat format)
        {
            return (width * BytesPerPixel(format) + 3) / 4 * 4;
        }

        /// <summary>
        /// A new image of the given size and format holding bytes laid out with Stride; an 8 bpp
        /// one gets a gray palette.
        /// </summary>
        public static Bitmap Create(int width, int height, PixelFormat format, byte[] bytes)
        {
            Bitmap image = new Bitmap(width, height, format);
            if (format == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = image.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                image.Palette = palette;
            }
            BitmapData data = Lock(image, ImageLockMode.WriteOnly);
            Write(data, bytes);
            image.UnlockBits(data);
            return image;
        }
    }
}
