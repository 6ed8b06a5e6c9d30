using System;
using System.Drawing;

namespace VideoSource
{
    /// <summary>
    /// A source of video frames that runs on its own thread once started.
    /// </summary>
    public interface IVideoSource
    {
        /// <summary>
        /// Raised on the source's thread for each new frame. The frame is disposed once the
        /// handlers return, so a handler keeps its own copy.
        /// </summary>
        event EventHandler<NewFrameEventArgs> NewFrame;

        /// <summary>
        /// The URL or file path of the video.
        /// </summary>
        string VideoSource { get; set; }

        /// <summary>
        /// Frames received since this was last read.
        /// </summary>
        int FramesReceived { get; }

        /// <summary>
        /// Bytes received since this was last read.
        /// </summary>
        int BytesReceived { get; }

        void Start();
        void SignalToStop();
        void WaitForStop();
    }

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }
}
