// Stand-in reader for the Motion-JPEG AVI files that AVIWriter writes, for VideoFileSource:
// the frame size and rate from the main header, and each frame's JPEG data in file order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Tiger.Video.VFW
{
    public class AVIReader : IDisposable
    {
        private FileStream file;
        private List<long> frameOffsets = new List<long>();
        private List<int> frameSizes = new List<int>();

        public int Width { get; private set; }
        public int Height { get; private set; }
        public double FrameRate { get; private set; }
        /// <summary>
        /// Number of frames in the file.
        /// </summary>
        public int Length { get { return frameOffsets.Count; } }
        /// <summary>
        /// Index of the frame GetNextFrame gives next.
        /// </summary>
        public int Position { get; private set; }

        public void Open(string fileName)
        {
            file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(file);
            string riff = ReadFourCC(reader);
            reader.ReadInt32();
            if (riff != "RIFF" || ReadFourCC(reader) != "AVI ")
                throw new InvalidDataException("Not an AVI file.");
            // A list's chunks follow its type, so walking every chunk in turn, stepping into
            // lists, visits the headers and then the frames of the movi list.
            while (file.Length - file.Position >= 8)
            {
                string id = ReadFourCC(reader);
                int size = reader.ReadInt32();
                long next = file.Position + size + size % 2;
                if (id == "LIST")
                    next = file.Position + 4;
                else if (id == "avih")
                {
                    FrameRate = 1000000.0 / reader.ReadInt32();
                    file.Seek(28, SeekOrigin.Current);
                    Width = reader.ReadInt32();
                    Height = reader.ReadInt32();
                }
                else if (id.EndsWith("dc") || id.EndsWith("db"))
                {
                    frameOffsets.Add(file.Position);
                    frameSizes.Add(size);
                }
                file.Position = next;
            }
        }

        /// <summary>
        /// The next frame's compressed data (a JPEG image), or null after the last one.
        /// </summary>
        public byte[] GetNextFrame()
        {
            if (Position >= Length)
                return null;
            byte[] data = new byte[frameSizes[Position]];
            file.Position = frameOffsets[Position++];
            file.Read(data, 0, data.Length);
            return data;
        }

        public void Dispose()
        {
            if (file != null)
                file.Close();
        }

        private static string ReadFourCC(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }
    }
}
