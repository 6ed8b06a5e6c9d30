// Stand-in for the Accord.Vision face detector (not served here), written from javaCamDetector's
// calls: Viola-Jones detection with a Haar cascade, evaluated on integral images. The cascade is
// OpenCV's frontal-face cascade from Debian's opencv-data package.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace Accord.Vision.Detection
{
    public enum ObjectDetectorSearchMode
    {
        /// <summary>
        /// Where detections overlap, only the first found is kept.
        /// </summary>
        NoOverlap
    }

    public enum ObjectDetectorScalingMode
    {
        /// <summary>
        /// Windows from the smallest size up.
        /// </summary>
        SmallerToGreater
    }

    /// <summary>
    /// A boosted cascade of Haar-like features in OpenCV's cascade file format, with stump
    /// classifiers: a window passes a stage when the sum of its classifiers' leaf values reaches
    /// the stage threshold, and is an object when it passes every stage.
    /// </summary>
    public class HaarCascade
    {
        internal int Width, Height;
        internal List<Stage> Stages = new List<Stage>();
        internal List<Feature> Features = new List<Feature>();

        internal class Stage
        {
            public double Threshold;
            public List<Node> Nodes = new List<Node>();
        }

        internal class Node
        {
            public int Feature;
            public double Threshold, Left, Right;
        }

        internal class Feature
        {
            public List<Rectangle> Rects = new List<Rectangle>();
            public List<double> Weights = new List<double>();
        }

        protected HaarCascade(string fileName)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(fileName);
            XmlNode cascade = xml.SelectSingleNode("/opencv_storage/cascade");
            Width = (int)Numbers(cascade.SelectSingleNode("width"))[0];
            Height = (int)Numbers(cascade.SelectSingleNode("height"))[0];
            foreach (XmlNode stageNode in cascade.SelectNodes("stages/_"))
            {
                Stage stage = new Stage();
                stage.Threshold = Numbers(stageNode.SelectSingleNode("stageThreshold"))[0];
                foreach (XmlNode weak in stageNode.SelectNodes("weakClassifiers/_"))
                {
                    // internalNodes: left, right, feature index, threshold; leafValues: the value
                    // below the threshold, then the one at or above it.
                    double[] node = Numbers(weak.SelectSingleNode("internalNodes"));
                    double[] leaves = Numbers(weak.SelectSingleNode("leafValues"));
                    stage.Nodes.Add(new Node { Feature = (int)node[2], Threshold = node[3], Left = leaves[0], Right = leaves[1] });
                }
                Stages.Add(stage);
            }
            foreach (XmlNode featureNode in cascade.SelectNodes("features/_"))
            {
                Feature feature = new Feature();
                foreach (XmlNode rect in featureNode.SelectNodes("rects/_"))
                {
                    double[] r = Numbers(rect);
                    feature.Rects.Add(new Rectangle((int)r[0], (int)r[1], (int)r[2], (int)r[3]));
                    feature.Weights.Add(r[4]);
                }
                Features.Add(feature);
            }
        }

        private static double[] Numbers(XmlNode node)
        {
            return node.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }
    }

    public class HaarObjectDetector
    {
        private HaarCascade cascade;
        private int minSize;
        private float scaleFactor;

        public HaarObjectDetector(HaarCascade cascade, int minSize, ObjectDetectorSearchMode searchMode, float scaleFactor, ObjectDetectorScalingMode scalingMode)
        {
            this.cascade = cascade;
            this.minSize = minSize;
            this.scaleFactor = scaleFactor;
        }

        /// <summary>
        /// The byte of each colour pixel that is searched (0 is blue, 1 green, 2 red); an 8 bpp
        /// image is searched as it is.
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        /// The objects found, as windows from minSize up, growing by scaleFactor. Safe to call
        /// from several threads at once.
        /// </summary>
        public Rectangle[] ProcessFrame(Bitmap image)
        {
            int width = image.Width, height = image.Height;
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, image.PixelFormat);
            byte[] pixels = new byte[data.Stride * height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            int stride = data.Stride;
            image.UnlockBits(data);
            int bytesPerPixel = Image.GetPixelFormatSize(image.PixelFormat) / 8;
            int channel = bytesPerPixel == 1 ? 0 : Channel;

            // Integral images of the pixels and of their squares, one row and column larger.
            int w1 = width + 1;
            long[] sum = new long[w1 * (height + 1)];
            long[] squares = new long[w1 * (height + 1)];
            for (int y = 0; y < height; y++)
            {
                long rowSum = 0, rowSquares = 0;
                for (int x = 0; x < width; x++)
                {
                    int p = pixels[y * stride + x * bytesPerPixel + channel];
                    rowSum += p;
                    rowSquares += p * p;
                    sum[(y + 1) * w1 + x + 1] = sum[y * w1 + x + 1] + rowSum;
                    squares[(y + 1) * w1 + x + 1] = squares[y * w1 + x + 1] + rowSquares;
                }
            }

            List<Rectangle> found = new List<Rectangle>();
            for (double size = minSize; size <= Math.Min(width, height); size *= scaleFactor)
            {
                double scale = size / cascade.Width;
                int windowWidth = (int)(cascade.Width * scale), windowHeight = (int)(cascade.Height * scale);
                double area = windowWidth * windowHeight;
                Rectangle[][] rects;
                double[][] weights;
                ScaleFeatures(scale, out rects, out weights);
                int step = Math.Max(1, (int)scale);
                for (int y = 0; y + windowHeight <= height; y += step)
                {
                    for (int x = 0; x + windowWidth <= width; x += step)
                    {
                        double mean = Sum(sum, w1, x, y, windowWidth, windowHeight) / area;
                        double variance = Sum(squares, w1, x, y, windowWidth, windowHeight) / area - mean * mean;
                        double deviation = variance > 0 ? Math.Sqrt(variance) : 1;
                        if (Passes(sum, w1, x, y, area, deviation, rects, weights))
                            found.Add(new Rectangle(x, y, windowWidth, windowHeight));
                    }
                }
            }

            List<Rectangle> objects = new List<Rectangle>();
            foreach (Rectangle r in found)
                if (!objects.Any(o => o.IntersectsWith(r)))
                    objects.Add(r);
            return objects.ToArray();
        }

        /// <summary>
        /// The cascade's features at a scale. The first rectangle's weight is set so the weighted
        /// areas still sum to zero after rounding, as they do at the cascade's own size.
        /// </summary>
        private void ScaleFeatures(double scale, out Rectangle[][] rects, out double[][] weights)
        {
            rects = new Rectangle[cascade.Features.Count][];
            weights = new double[cascade.Features.Count][];
            for (int f = 0; f < cascade.Features.Count; f++)
            {
                HaarCascade.Feature feature = cascade.Features[f];
                rects[f] = feature.Rects.Select(r => new Rectangle((int)(r.X * scale), (int)(r.Y * scale), (int)(r.Width * scale), (int)(r.Height * scale))).ToArray();
                weights[f] = feature.Weights.ToArray();
                double others = 0;
                for (int i = 1; i < rects[f].Length; i++)
                    others += weights[f][i] * rects[f][i].Width * rects[f][i].Height;
                weights[f][0] = -others / (rects[f][0].Width * rects[f][0].Height);
            }
        }

        private bool Passes(long[] sum, int w1, int x, int y, double area, double deviation, Rectangle[][] rects, double[][] weights)
        {
            foreach (HaarCascade.Stage stage in cascade.Stages)
            {
                double stageSum = 0;
                foreach (HaarCascade.Node node in stage.Nodes)
                {
                    double value = 0;
                    Rectangle[] featureRects = rects[node.Feature];
                    for (int i = 0; i < featureRects.Length; i++)
                    {
                        Rectangle r = featureRects[i];
                        value += weights[node.Feature][i] * Sum(sum, w1, x + r.X, y + r.Y, r.Width, r.Height);
                    }
                    stageSum += value / area < node.Threshold * deviation ? node.Left : node.Right;
                }
                if (stageSum < stage.Threshold)
                    return false;
            }
            return true;
        }

        private static double Sum(long[] integral, int w1, int x, int y, int width, int height)
        {
            return integral[(y + height) * w1 + x + width] - integral[y * w1 + x + width]
                - integral[(y + height) * w1 + x] + integral[y * w1 + x];
        }
    }
}

namespace Accord.Vision.Detection.Cascades
{
    /// <summary>
    /// OpenCV's frontal-face cascade, haarcascade_frontalface_alt.xml from Debian's opencv-data.
    /// </summary>
    public class FaceHaarCascade : HaarCascade
    {
        public FaceHaarCascade()
            : base("/usr/share/opencv4/haarcascades/haarcascade_frontalface_alt.xml")
        {
        }
    }
}
