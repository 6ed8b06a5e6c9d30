using System;
using System.Drawing;
using System.Threading;
using VideoSource;

namespace javaCamViewer
{
    /// <summary>
    /// Runs a video source and keeps a copy of its last frame, stamped with the time and marked
    /// by the motion detector. Events are raised on the source's thread.
    /// </summary>
    public class Camera
    {
        private static readonly Font timestampFont = new Font(FontFamily.GenericSansSerif, 8);

        private IVideoSource videoSource;
        private IMotionDetector motionDetector;
        private Bitmap lastFrame;
        private int width, height;

        public event EventHandler NewFrame;
        public event EventHandler Alarm;

        public Camera(IVideoSource source, IMotionDetector detector)
        {
            videoSource = source;
            motionDetector = detector;
            videoSource.NewFrame += new EventHandler<NewFrameEventArgs>(video_NewFrame);
        }

        /// <summary>
        /// The last frame; hold Lock while using it.
        /// </summary>
        public Bitmap LastFrame { get { return lastFrame; } }

        /// <summary>
        /// The last frame's size, which any thread can read.
        /// </summary>
        public int Width { get { return width; } }
        public int Height { get { return height; } }

        /// <summary>
        /// Frames received since this was last read.
        /// </summary>
        public int FramesReceived { get { return videoSource.FramesReceived; } }

        /// <summary>
        /// Bytes received since this was last read.
        /// </summary>
        public int BytesReceived { get { return videoSource.BytesReceived; } }

        public bool DrawTimestamp { get; set; }
        public string TimestampFormat { get; set; }

        public void Start()
        {
            videoSource.Start();
        }

        public void SignalToStop()
        {
            videoSource.SignalToStop();
        }

        public void WaitForStop()
        {
            videoSource.WaitForStop();
        }

        public void Lock()
        {
            Monitor.Enter(this);
        }

        public void Unlock()
        {
            Monitor.Exit(this);
        }

        private void video_NewFrame(object sender, NewFrameEventArgs e)
        {
            bool alarm = false;
            Lock();
            try
            {
                if (lastFrame != null)
                    lastFrame.Dispose();
                lastFrame = new Bitmap(e.Frame);
                width = lastFrame.Width;
                height = lastFrame.Height;
                if (DrawTimestamp)
                {
                    using (Graphics g = Graphics.FromImage(lastFrame))
                        g.DrawString(DateTime.Now.ToString(TimestampFormat), timestampFont, Brushes.White, 4, 4);
                }
                if (motionDetector != null)
                {
                    motionDetector.ProcessFrame(ref lastFrame);
                    alarm = motionDetector.MotionLevelCalculation && motionDetector.MotionLevel > 0;
                }
            }
            finally
            {
                Unlock();
            }
            if (alarm && Alarm != null)
                Alarm(this, EventArgs.Empty);
            if (NewFrame != null)
                NewFrame(this, EventArgs.Empty);
        }
    }
}
