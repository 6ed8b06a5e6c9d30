using System;
using System.Drawing;
using System.IO;
using System.Threading;

namespace VideoSource
{
    /// <summary>
    /// The thread, stop signal and counters that the video sources share.
    /// </summary>
    public abstract class ThreadedVideoSource : IVideoSource
    {
        /// <summary>
        /// How long a failed request or a broken stream is waited out before the next try.
        /// </summary>
        protected const int RetryDelay = 500;

        protected ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread thread;
        private int framesReceived;
        private int bytesReceived;

        public event EventHandler<NewFrameEventArgs> NewFrame;

        public string VideoSource { get; set; }

        public int FramesReceived { get { return Interlocked.Exchange(ref framesReceived, 0); } }

        public int BytesReceived { get { return Interlocked.Exchange(ref bytesReceived, 0); } }

        public void Start()
        {
            if (thread != null)
                return;
            stopEvent.Reset();
            thread = new Thread(WorkerThread);
            thread.IsBackground = true;
            thread.Start();
        }

        public void SignalToStop()
        {
            stopEvent.Set();
        }

        public void WaitForStop()
        {
            if (thread == null)
                return;
            thread.Join();
            thread = null;
        }

        /// <summary>
        /// Runs on the source's thread until the source ends or stopEvent is set; it throws
        /// nothing.
        /// </summary>
        protected abstract void WorkerThread();

        protected void AddBytes(int count)
        {
            Interlocked.Add(ref bytesReceived, count);
        }

        /// <summary>
        /// Decodes a JPEG image and hands it to the NewFrame handlers.
        /// </summary>
        protected void OnNewFrame(byte[] buffer, int offset, int count)
        {
            using (MemoryStream stream = new MemoryStream(buffer, offset, count))
            using (Bitmap frame = (Bitmap)Image.FromStream(stream))
            {
                Interlocked.Increment(ref framesReceived);
                if (NewFrame != null)
                    NewFrame(this, new NewFrameEventArgs(frame));
            }
        }
    }
}
