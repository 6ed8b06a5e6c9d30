// Stand-in for the network pan/tilt camera (a device, which is not rebuilt here): an HTTP server
// on 127.0.0.1 that serves the JPEG files of a folder as its picture and answers the CGI
// commands the viewer sends. Every request's path and query is printed on its log, a line each,
// under a lock on the log.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace IpCamera
{
    public class CameraServer : IDisposable
    {
        private const string boundary = "ipcameraframe";
        /// <summary>
        /// The parameters that camera_control.cgi sets, by number, with their start values;
        /// get_camera_params.cgi reports all but param 4.
        /// </summary>
        private static readonly string[] parameterNames = { "resolution", "brightness", "contrast", "mode", null, "flip" };
        private readonly int[] parameters = { 8, 128, 2, 0, 0, 0 };

        private readonly byte[][] frames;
        private readonly int fps;
        private readonly TextWriter log;
        private readonly HttpListener listener = new HttpListener();
        private readonly DateTime started = DateTime.Now;
        private volatile bool running = true;

        /// <summary>
        /// Serves the JPEG files in folder, in name order, moving to the next fps times a second
        /// and starting over after the last.
        /// </summary>
        public CameraServer(string folder, int port, int fps, TextWriter log)
        {
            frames = Directory.GetFiles(folder, "*.jpg").OrderBy(f => f, StringComparer.Ordinal)
                .Select(File.ReadAllBytes).ToArray();
            this.fps = fps;
            this.log = log;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            running = false;
            listener.Close();
        }

        /// <summary>
        /// How many times the picture has moved on since the start.
        /// </summary>
        private long Tick
        {
            get { return (long)((DateTime.Now - started).TotalMilliseconds * fps / 1000); }
        }

        private void Listen()
        {
            try
            {
                while (running)
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(Answer, context);
                }
            }
            catch (Exception)
            {
                // the listener was closed
            }
        }

        private void Answer(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            HttpListenerResponse response = context.Response;
            Uri url = context.Request.Url;
            lock (log)
                log.WriteLine(url.AbsolutePath + url.Query);
            try
            {
                switch (url.AbsolutePath)
                {
                    case "/snapshot.cgi":
                        Send(response, "image/jpeg", frames[Tick % frames.Length]);
                        break;
                    case "/videostream.cgi":
                        Stream(response);
                        break;
                    case "/get_camera_params.cgi":
                        StringBuilder text = new StringBuilder();
                        for (int i = 0; i < parameters.Length; i++)
                            if (parameterNames[i] != null)
                                text.AppendFormat("var {0}={1};\r\n", parameterNames[i], parameters[i]);
                        Send(response, "text/plain", Encoding.ASCII.GetBytes(text.ToString()));
                        break;
                    case "/camera_control.cgi":
                        parameters[int.Parse(context.Request.QueryString["param"])] = int.Parse(context.Request.QueryString["value"]);
                        Send(response, "text/plain", Encoding.ASCII.GetBytes("ok.\r\n"));
                        break;
                    case "/decoder_control.cgi":
                        Send(response, "text/plain", Encoding.ASCII.GetBytes("ok.\r\n"));
                        break;
                    default:
                        response.StatusCode = 404;
                        response.Close();
                        break;
                }
            }
            catch (Exception)
            {
                // a bad parameter, or the viewer went away
                try
                {
                    response.StatusCode = 400;
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Send(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// Sends each new frame as a part of a multipart/x-mixed-replace response until the
        /// viewer goes away or the server stops.
        /// </summary>
        private void Stream(HttpListenerResponse response)
        {
            response.ContentType = "multipart/x-mixed-replace; boundary=" + boundary;
            response.SendChunked = true;
            Stream output = response.OutputStream;
            long sent = -1;
            while (running)
            {
                long current = Tick;
                if (current != sent)
                {
                    byte[] frame = frames[current % frames.Length];
                    byte[] header = Encoding.ASCII.GetBytes("--" + boundary + "\r\nContent-Type: image/jpeg\r\nContent-Length: " + frame.Length + "\r\n\r\n");
                    output.Write(header, 0, header.Length);
                    output.Write(frame, 0, frame.Length);
                    output.Write(new byte[] { 13, 10 }, 0, 2);
                    output.Flush();
                    sent = current;
                }
                Thread.Sleep(10);
            }
            response.Abort();
        }
    }
}
