// Stand-in for the network camera: see CameraServer.cs.
using System;
using System.Threading;

namespace IpCamera
{
    public static class Program
    {
        /// <summary>
        /// IpCamera.exe FOLDER [--port N] [--fps N]: serves FOLDER's JPEG files on 127.0.0.1,
        /// port 80 and 5 frames a second unless told otherwise, until stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            string folder = null;
            int port = 80, fps = 5;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                    port = int.Parse(args[++i]);
                else if (args[i] == "--fps" && i + 1 < args.Length)
                    fps = int.Parse(args[++i]);
                else
                    folder = args[i];
            }
            if (folder == null)
            {
                Console.Error.WriteLine("usage: mono IpCamera.exe FOLDER [--port N] [--fps N]");
                return 2;
            }
            using (new CameraServer(folder, port, fps, Console.Out))
            {
                Console.Error.WriteLine("camera on http://127.0.0.1:{0}/ serving {1}", port, folder);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
