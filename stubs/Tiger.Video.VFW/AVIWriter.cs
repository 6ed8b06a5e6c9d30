// Stand-in for the Tiger.Video.VFW AVI writer, which wraps Video for Windows. Neither Video for
// Windows nor its codecs exist here, so whatever codec is named, the file is written as
// Motion-JPEG: each frame JPEG-encoded with System.Drawing, in a plain RIFF AVI with an index.
// Files go through .NET streams, so MONO_IOMAP maps backslash-joined paths.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Tiger.Video.VFW
{
    public class AVIWriter : IDisposable
    {
        private const int frameRate = 25;

        private BinaryWriter file;
        private long moviStart;
        private List<int> frameSizes = new List<int>();

        /// <summary>
        /// The codec is accepted and ignored: every file is Motion-JPEG.
        /// </summary>
        public AVIWriter(string codec)
        {
        }

        /// <summary>
        /// Frames written so far.
        /// </summary>
        public int CurrentPosition { get { return frameSizes.Count; } }

        public void Open(string fileName, int width, int height)
        {
            file = new BinaryWriter(new FileStream(fileName, FileMode.Create));
            WriteFourCC("RIFF"); file.Write(0); WriteFourCC("AVI ");
            WriteFourCC("LIST"); file.Write(192); WriteFourCC("hdrl");
            // main header: microseconds per frame, max bytes/s, padding, flags (has index),
            // total frames, initial frames, streams, buffer size, width, height, 4 reserved
            WriteFourCC("avih"); file.Write(56);
            foreach (int value in new int[] { 1000000 / frameRate, 0, 0, 0x10, 0, 0, 1, 0, width, height, 0, 0, 0, 0 })
                file.Write(value);
            WriteFourCC("LIST"); file.Write(116); WriteFourCC("strl");
            // stream header: type, handler, flags, priority and language, initial frames, scale,
            // rate, start, length, buffer size, quality, sample size, frame rectangle
            WriteFourCC("strh"); file.Write(56); WriteFourCC("vids"); WriteFourCC("MJPG");
            foreach (int value in new int[] { 0, 0, 0, 1, frameRate, 0, 0, 0, -1, 0 })
                file.Write(value);
            file.Write((short)0); file.Write((short)0); file.Write((short)width); file.Write((short)height);
            // stream format: BITMAPINFOHEADER
            WriteFourCC("strf"); file.Write(40);
            file.Write(40); file.Write(width); file.Write(height); file.Write((short)1); file.Write((short)24);
            WriteFourCC("MJPG"); file.Write(width * height * 3); file.Write(0); file.Write(0); file.Write(0); file.Write(0);
            WriteFourCC("LIST"); file.Write(0);
            moviStart = file.BaseStream.Position;
            WriteFourCC("movi");
        }

        public void AddFrame(Bitmap frame)
        {
            MemoryStream jpeg = new MemoryStream();
            frame.Save(jpeg, ImageFormat.Jpeg);
            WriteFourCC("00dc");
            file.Write((int)jpeg.Length);
            jpeg.WriteTo(file.BaseStream);
            if (jpeg.Length % 2 == 1)
                file.Write((byte)0);
            frameSizes.Add((int)jpeg.Length);
        }

        /// <summary>
        /// Writes the index, fills in the sizes and frame counts, and closes the file.
        /// </summary>
        public void Dispose()
        {
            if (file == null)
                return;
            long moviEnd = file.BaseStream.Position;
            WriteFourCC("idx1"); file.Write(frameSizes.Count * 16);
            int offset = 4;
            foreach (int size in frameSizes)
            {
                WriteFourCC("00dc"); file.Write(0x10); file.Write(offset); file.Write(size);
                offset += 8 + size + size % 2;
            }
            long end = file.BaseStream.Position;
            Patch(4, (int)(end - 8));
            Patch(48, frameSizes.Count);
            Patch(140, frameSizes.Count);
            Patch(moviStart - 4, (int)(moviEnd - moviStart));
            file.Close();
            file = null;
        }

        private void Patch(long position, int value)
        {
            file.Seek((int)position, SeekOrigin.Begin);
            file.Write(value);
        }

        private void WriteFourCC(string fourCC)
        {
            file.Write(Encoding.ASCII.GetBytes(fourCC));
        }
    }
}
