// Stand-in for the AForge.Imaging filters (not served here) that javaCamDetector calls, written
// from its calls: grayscale, pixellate, difference, threshold, move towards and a sequence.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace AForge.Imaging.Filters
{
    /// <summary>
    /// A filter that makes a new image from its source.
    /// </summary>
    public interface IFilter
    {
        Bitmap Apply(Bitmap image);
    }

    /// <summary>
    /// Colour to 8 bpp grayscale, as a weighted sum of red, green and blue.
    /// </summary>
    public class Grayscale : IFilter
    {
        public static class CommonAlgorithms
        {
            public static readonly Grayscale BT709 = new Grayscale(0.2125, 0.7154, 0.0721);
        }

        private readonly double redCoefficient, greenCoefficient, blueCoefficient;

        public Grayscale(double redCoefficient, double greenCoefficient, double blueCoefficient)
        {
            this.redCoefficient = redCoefficient;
            this.greenCoefficient = greenCoefficient;
            this.blueCoefficient = blueCoefficient;
        }

        public Bitmap Apply(Bitmap image)
        {
            int width = image.Width, height = image.Height, sourceStride;
            int bytesPerPixel = Pixels.BytesPerPixel(image.PixelFormat);
            byte[] source = Pixels.Read(image, out sourceStride);
            int stride = Pixels.Stride(width, PixelFormat.Format8bppIndexed);
            byte[] gray = new byte[stride * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = y * sourceStride + x * bytesPerPixel;
                    gray[y * stride + x] = (byte)(redCoefficient * source[p + 2] + greenCoefficient * source[p + 1] + blueCoefficient * source[p]);
                }
            }
            return Pixels.Create(width, height, PixelFormat.Format8bppIndexed, gray);
        }
    }

    /// <summary>
    /// Sets each 8 x 8 square, channel by channel, to its mean.
    /// </summary>
    public class Pixellate : IFilter
    {
        private const int size = 8;

        public Bitmap Apply(Bitmap image)
        {
            int width = image.Width, height = image.Height, stride;
            int bytesPerPixel = Pixels.BytesPerPixel(image.PixelFormat);
            byte[] bytes = Pixels.Read(image, out stride);
            for (int top = 0; top < height; top += size)
            {
                int bottom = Math.Min(top + size, height);
                for (int left = 0; left < width; left += size)
                {
                    int right = Math.Min(left + size, width);
                    for (int c = 0; c < bytesPerPixel; c++)
                    {
                        int sum = 0;
                        for (int y = top; y < bottom; y++)
                            for (int x = left; x < right; x++)
                                sum += bytes[y * stride + x * bytesPerPixel + c];
                        byte mean = (byte)(sum / ((bottom - top) * (right - left)));
                        for (int y = top; y < bottom; y++)
                            for (int x = left; x < right; x++)
                                bytes[y * stride + x * bytesPerPixel + c] = mean;
                    }
                }
            }
            return Pixels.Create(width, height, image.PixelFormat, bytes);
        }
    }

    /// <summary>
    /// Each pixel becomes its absolute difference from the overlay's, which has the same size
    /// and format.
    /// </summary>
    public class Difference
    {
        public Bitmap OverlayImage { get; set; }

        public void ApplyInPlace(BitmapData image)
        {
            int stride;
            byte[] overlay = Pixels.Read(OverlayImage, out stride);
            byte[] bytes = Pixels.Read(image);
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)Math.Abs(bytes[i] - overlay[i]);
            Pixels.Write(image, bytes);
        }
    }

    /// <summary>
    /// Pixels at or above the threshold become 255, the others 0.
    /// </summary>
    public class Threshold
    {
        private readonly int threshold;

        public Threshold(int threshold)
        {
            this.threshold = threshold;
        }

        public void ApplyInPlace(BitmapData image)
        {
            byte[] bytes = Pixels.Read(image);
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(bytes[i] >= threshold ? 255 : 0);
            Pixels.Write(image, bytes);
        }
    }

    /// <summary>
    /// Each pixel moves one step toward the overlay's, which has the same size and format.
    /// </summary>
    public class MoveTowards
    {
        public Bitmap OverlayImage { get; set; }

        public void ApplyInPlace(Bitmap image)
        {
            int stride;
            byte[] overlay = Pixels.Read(OverlayImage, out stride);
            BitmapData data = Pixels.Lock(image, ImageLockMode.ReadWrite);
            byte[] bytes = Pixels.Read(data);
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(bytes[i] + Math.Sign(overlay[i] - bytes[i]));
            Pixels.Write(data, bytes);
            image.UnlockBits(data);
        }
    }

    /// <summary>
    /// Applies its filters in turn, each to the last one's result.
    /// </summary>
    public class FiltersSequence
    {
        private List<IFilter> filters = new List<IFilter>();

        public void Add(IFilter filter)
        {
            filters.Add(filter);
        }

        public Bitmap Apply(Bitmap image)
        {
            Bitmap result = image;
            foreach (IFilter filter in filters)
            {
                Bitmap next = filter.Apply(result);
                if (result != image)
                    result.Dispose();
                result = next;
            }
            return result;
        }
    }
}
