/*
 * Polls VideoSource with one HTTP request per frame, reading each whole response body as a JPEG
 * image and passing it to OnNewFrame until stopEvent is set.
 */
using System;
using System.IO;
using System.Net;

namespace VideoSource
{
    /// <summary>
    /// Fetches the JPEG image at VideoSource over HTTP again and again, one frame per request.
    /// </summary>
    public class JPEGStream : ThreadedVideoSource
    {
        protected override void WorkerThread()
        {
            while (!stopEvent.WaitOne(0))
            {
                try
                {
                    WebRequest request = WebRequest.Create(VideoSource);
                    request.Credentials = CredentialCache.DefaultCredentials;
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        MemoryStream image = new MemoryStream();
                        stream.CopyTo(image);
                        AddBytes((int)image.Length);
                        // GetBuffer returns the stream's backing array, which can be longer than
                        // the data, so the image's length is passed with it.
                        OnNewFrame(image.GetBuffer(), 0, (int)image.Length);
                    }
                }
                catch (Exception)
                {
                    // Waits RetryDelay before trying again, waking at once if stopEvent is set.
                    stopEvent.WaitOne(RetryDelay);
                }
            }
        }
    }
}
