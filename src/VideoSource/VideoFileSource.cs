/*
 * Plays the AVI file at VideoSource frame by frame through OnNewFrame at the file's frame rate. It
 * stops at the end of the file, when stopEvent is set, or on any failure, with no retry.
 */
using System;
using Tiger.Video.VFW;

namespace VideoSource
{
    /// <summary>
    /// Plays the AVI file at VideoSource once, at the file's frame rate.
    /// </summary>
    public class VideoFileSource : ThreadedVideoSource
    {
        protected override void WorkerThread()
        {
            AVIReader reader = new AVIReader();
            try
            {
                reader.Open(VideoSource);
                int interval = (int)(1000 / reader.FrameRate);
                byte[] frame;
                while (!stopEvent.WaitOne(0) && (frame = reader.GetNextFrame()) != null)
                {
                    int started = Environment.TickCount;
                    AddBytes(frame.Length);
                    OnNewFrame(frame, 0, frame.Length);
                    // Subtracts the handling time from the interval. At 25 frames a second the
                    // interval is 40 ms, so a frame handled in 15 ms is followed by a 25 ms wait.
                    int wait = interval - (Environment.TickCount - started);
                    if (wait > 0)
                        stopEvent.WaitOne(wait);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                reader.Dispose();
            }
        }
    }
}
