// Stand-in for the AForge.Imaging blob counter (not served here), written from javaCamDetector's
// calls: the bounding rectangles of the connected regions of non-zero pixels in an 8 bpp image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace AForge.Imaging
{
    public enum ObjectsOrder
    {
        None,
        /// <summary>
        /// Largest rectangle first.
        /// </summary>
        Size
    }

    public class BlobCounter
    {
        private Rectangle[] rectangles = new Rectangle[0];

        public int MinWidth { get; set; }
        public int MinHeight { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        /// <summary>
        /// Drops the blobs outside the size bounds.
        /// </summary>
        public bool FilterBlobs { get; set; }
        public ObjectsOrder ObjectsOrder { get; set; }

        /// <summary>
        /// Finds the blobs, pixels joined to any of their eight neighbours.
        /// </summary>
        public void ProcessImage(BitmapData image)
        {
            int width = image.Width, height = image.Height, stride = image.Stride;
            byte[] pixels = Pixels.Read(image);
            int[] labels = new int[width * height];
            List<int> parent = new List<int> { 0 };

            // First pass: each pixel takes the label of a neighbour already visited (left, and
            // the three above); labels that meet are joined.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (pixels[y * stride + x] == 0)
                        continue;
                    int label = 0;
                    for (int n = 0; n < 4; n++)
                    {
                        int nx = x + (n == 0 ? -1 : n - 2), ny = n == 0 ? y : y - 1;
                        if (nx < 0 || ny < 0 || nx >= width || labels[ny * width + nx] == 0)
                            continue;
                        int other = Find(parent, labels[ny * width + nx]);
                        if (label == 0)
                            label = other;
                        else if (other != label)
                        {
                            parent[Math.Max(label, other)] = Math.Min(label, other);
                            label = Math.Min(label, other);
                        }
                    }
                    if (label == 0)
                    {
                        label = parent.Count;
                        parent.Add(label);
                    }
                    labels[y * width + x] = label;
                }
            }

            // Second pass: the bounds of each joined label.
            Dictionary<int, Rectangle> bounds = new Dictionary<int, Rectangle>();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (labels[y * width + x] == 0)
                        continue;
                    int root = Find(parent, labels[y * width + x]);
                    Rectangle r;
                    bounds[root] = bounds.TryGetValue(root, out r)
                        ? Rectangle.Union(r, new Rectangle(x, y, 1, 1))
                        : new Rectangle(x, y, 1, 1);
                }
            }

            IEnumerable<Rectangle> blobs = bounds.Values;
            if (FilterBlobs)
                blobs = blobs.Where(r => r.Width >= MinWidth && r.Height >= MinHeight && r.Width <= MaxWidth && r.Height <= MaxHeight);
            if (ObjectsOrder == ObjectsOrder.Size)
                blobs = blobs.OrderByDescending(r => r.Width * r.Height);
            rectangles = blobs.ToArray();
        }

        public Rectangle[] GetObjectsRectangles()
        {
            return rectangles;
        }

        private static int Find(List<int> parent, int label)
        {
            while (parent[label] != label)
                label = parent[label] = parent[parent[label]];
            return label;
        }
    }
}
