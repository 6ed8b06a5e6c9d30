/*
 * Keeps one HTTP connection open to VideoSource and reads its multipart stream into a one-megabyte
 * buffer, cutting out each image that runs from jpegStart to the next boundary and passing it to
 * OnNewFrame. Any failure reconnects after RetryDelay, including a missing boundary, a full
 * buffer, the end of the stream or a frame that fails to decode.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace VideoSource
{
    /// <summary>
    /// Reads the multipart MJPEG stream at VideoSource and cuts out each JPEG image between the
    /// boundaries that the response's Content-Type names.
    /// </summary>
    public class MJPEGStream : ThreadedVideoSource
    {
        private const int bufferSize = 1024 * 1024;
        private static readonly byte[] jpegStart = new byte[] { 0xFF, 0xD8 };

        protected override void WorkerThread()
        {
            byte[] buffer = new byte[bufferSize];
            while (!stopEvent.WaitOne(0))
            {
                try
                {
                    WebRequest request = WebRequest.Create(VideoSource);
                    request.Credentials = CredentialCache.DefaultCredentials;
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        string contentType = response.ContentType;
                        int boundaryIndex = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                        if (boundaryIndex == -1)
                            throw new InvalidDataException("No boundary in " + contentType);
                        // The boundary is the rest of the Content-Type after "boundary=", which is
                        // 9 characters long, with any surrounding quotes trimmed.
                        byte[] boundary = Encoding.ASCII.GetBytes(contentType.Substring(boundaryIndex + 9).Trim('"'));
                        int total = 0;
                        while (!stopEvent.WaitOne(0))
                        {
                            // The buffer filled up without a boundary after an image start, so no
                            // more bytes fit and the connection is dropped.
                            if (total == buffer.Length)
                                throw new InvalidDataException("No frame in " + bufferSize + " bytes.");
                            int read = stream.Read(buffer, total, buffer.Length - total);
                            if (read == 0)
                                throw new EndOfStreamException();
                            total += read;
                            AddBytes(read);

                            // Each image runs from its JPEG start marker to the next boundary.
                            int start = ByteArrayUtils.Find(buffer, jpegStart, 0, total);
                            if (start == -1)
                            {
                                // Everything but a last byte that may begin a start marker is
                                // part headers.
                                buffer[0] = buffer[total - 1];
                                total = 1;
                                continue;
                            }
                            // Searching from the image start means a boundary in the part headers
                            // before it is not taken as the end.
                            int end = ByteArrayUtils.Find(buffer, boundary, start, total - start);
                            if (end == -1)
                                continue;
                            OnNewFrame(buffer, start, end - start);
                            // Moves the bytes after the image to the front, starting with the
                            // boundary. For example, with total 5000 and end 3000, 2000 bytes
                            // remain.
                            Array.Copy(buffer, end, buffer, 0, total - end);
                            total -= end;
                        }
                    }
                }
                catch (Exception)
                {
                    stopEvent.WaitOne(RetryDelay);
                }
            }
        }
    }
}
