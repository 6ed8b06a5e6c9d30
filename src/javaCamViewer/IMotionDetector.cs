using System;
using System.Drawing;
using System.IO;

namespace javaCamViewer
{
    /// <summary>
    /// A motion detector that Camera hands every frame to.
    /// </summary>
    public interface IMotionDetector
    {
        /// <summary>
        /// Where a line is written for each frame with motion, or null.
        /// </summary>
        StreamWriter DebugWriter { get; set; }

        /// <summary>
        /// Turns the motion level, and the marking of moving objects, on or off.
        /// </summary>
        bool MotionLevelCalculation { get; set; }

        /// <summary>
        /// The share of the last frame taken by moving objects; above zero means motion.
        /// </summary>
        double MotionLevel { get; }

        bool EnableFaceDetection { get; set; }

        /// <summary>
        /// Called with the number of faces, as sender, when a frame with motion holds faces.
        /// </summary>
        EventHandler AlertFaceDetected { get; set; }

        void ProcessFrame(ref Bitmap image);

        void Reset();
    }
}
