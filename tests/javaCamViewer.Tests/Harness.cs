using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IpCamera;
using javaCamViewer;
using Xunit;

// The viewers share the camera stand-in on port 80 and one UI thread, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace javaCamViewer.Tests
{
    /// <summary>
    /// One UI thread with a message loop for every form the tests open; each call is bounded.
    /// </summary>
    internal static class Ui
    {
        private static readonly Form sync = StartThread();

        private static Form StartThread()
        {
            Form form = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                form = new Form();
                IntPtr handle = form.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return form;
        }

        public static T Run<T>(Func<T> func)
        {
            if (!sync.InvokeRequired)
                return func();
            IAsyncResult result = sync.BeginInvoke(func);
            Assert.True(result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)), "the UI thread did not answer");
            return (T)sync.EndInvoke(result);
        }

        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        /// <summary>
        /// Starts an action that opens a modal dialog, without waiting for it.
        /// </summary>
        public static void Post(Action action)
        {
            sync.BeginInvoke(action);
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The open form of the given type, once it shows up.
        /// </summary>
        public static Form WaitForForm(string typeName)
        {
            Form found = null;
            WaitUntil(() => (found = Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible))) != null);
            return found;
        }

        /// <summary>
        /// Closes the message box that is open, giving its text.
        /// </summary>
        public static string CloseMessageBox()
        {
            Form box = WaitForForm("MessageBoxForm");
            return Run(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
                return text;
            });
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Presses and releases a control with the mouse, or clicks it.
        /// </summary>
        public static void Press(Control control, bool release = true)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            Run(() =>
            {
                Invoke(control, "OnMouseDown", e);
                if (release)
                    Invoke(control, "OnMouseUp", e);
                Invoke(control, "OnClick", e);
            });
        }

        private static void Invoke(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }

    /// <summary>
    /// The camera stand-in on 127.0.0.1 port 80, serving 20 frames 10 times a second: a face
    /// moving to and fro over a plain background, with the frame's number as the gray level of a
    /// 16 x 8 patch in the top left corner (number times 12).
    /// </summary>
    internal static class TestCamera
    {
        public const int Frames = 20;

        private static readonly StringWriter log = new StringWriter();
        private static readonly CameraServer server = Start();
        // Reading either URL starts the camera.
        public static readonly string Jpeg = "http://127.0.0.1/snapshot.cgi?user=admin&pwd=";
        public static readonly string Mjpeg = "http://127.0.0.1/videostream.cgi?user=admin&pwd=";

        private static CameraServer Start()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jcv-frames-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int i = 0; i < Frames; i++)
            {
                int step = i < Frames / 2 ? i : Frames - 1 - i;
                using (Bitmap frame = Frame(10 + step * 18, i))
                    frame.Save(Path.Combine(folder, "f" + i.ToString("00") + ".jpg"), ImageFormat.Jpeg);
            }
            CameraServer camera = new CameraServer(folder, 80, 10, log);
            Directory.Delete(folder, true);
            return camera;
        }

        public static Bitmap Frame(int faceX, int number)
        {
            Bitmap frame = new Bitmap(320, 240);
            using (Graphics g = Graphics.FromImage(frame))
            using (Image face = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "face.jpg")))
            {
                g.Clear(Color.FromArgb(90, 120, 90));
                g.DrawImage(face, faceX, 60, 120, 120);
                using (Brush marker = new SolidBrush(Color.FromArgb(number * 12, number * 12, number * 12)))
                    g.FillRectangle(marker, 0, 0, 16, 8);
            }
            return frame;
        }

        /// <summary>
        /// The frame number a frame carries in its corner.
        /// </summary>
        public static int Number(Bitmap frame)
        {
            return (int)Math.Round(frame.GetPixel(8, 4).G / 12.0);
        }

        /// <summary>
        /// Where the requests printed from now on start.
        /// </summary>
        public static int Mark
        {
            get { lock (log) return log.ToString().Length; }
        }

        public static string RequestsSince(int mark)
        {
            lock (log)
                return log.ToString().Substring(mark);
        }
    }

    /// <summary>
    /// MainForm started as the program starts it, with /config pointing at a config file in a
    /// folder of its own that also holds the save, snapshot and debug folders.
    /// </summary>
    internal sealed class Viewer : IDisposable
    {
        public readonly string Folder;
        public readonly string ConfigFile;
        public readonly MainForm Form;

        /// <summary>
        /// settings are config.xml's elements ahead of the paths, which they can override; null
        /// writes no config file.
        /// </summary>
        public Viewer(string settings, params string[] args)
        {
            Folder = Path.Combine(Path.GetTempPath(), "jcv-" + Guid.NewGuid().ToString("N"));
            foreach (string sub in new[] { "save", "snapshot", "debug" })
                Directory.CreateDirectory(Path.Combine(Folder, sub));
            ConfigFile = Path.Combine(Folder, "config.xml");
            if (settings != null)
                File.WriteAllText(ConfigFile, string.Format(
                    "<javaCamViewer>{3}<save_path>{0}</save_path><snapshot_path>{1}</snapshot_path><debug_path>{2}</debug_path></javaCamViewer>",
                    Path.Combine(Folder, "save"), Path.Combine(Folder, "snapshot"), Path.Combine(Folder, "debug"), settings));
            Form = Ui.Run(() =>
            {
                MainForm form = new MainForm(new[] { "/config", ConfigFile }.Concat(args).ToArray());
                form.Show();
                return form;
            });
        }

        public object Field(string name)
        {
            return Ui.Run(() => Ui.Field(Form, name));
        }

        public void Click(string menuItem)
        {
            Ui.Run(() => ((MenuItem)Ui.Field(Form, menuItem)).PerformClick());
        }

        public bool Checked(string menuItem)
        {
            return Ui.Run(() => ((MenuItem)Ui.Field(Form, menuItem)).Checked);
        }

        public CameraWindow Window
        {
            get { return (CameraWindow)Field("cameraWindow"); }
        }

        public Camera Camera
        {
            get { return Ui.Run(() => Window.Camera); }
        }

        /// <summary>
        /// A copy of the camera's last frame, once there is one.
        /// </summary>
        public Bitmap LastFrame()
        {
            Ui.WaitUntil(() => Camera != null && Camera.Width > 0);
            Camera camera = Camera;
            camera.Lock();
            try
            {
                return new Bitmap(camera.LastFrame);
            }
            finally
            {
                camera.Unlock();
            }
        }

        /// <summary>
        /// The camera window as it is drawn on the screen.
        /// </summary>
        public Bitmap Screen()
        {
            return Ui.Run(() =>
            {
                CameraWindow window = Window;
                Bitmap image = new Bitmap(window.Width, window.Height);
                window.DrawToBitmap(image, new Rectangle(0, 0, window.Width, window.Height));
                return image;
            });
        }

        public string[] Files(string sub, string pattern)
        {
            return Directory.GetFiles(Path.Combine(Folder, sub), pattern);
        }

        /// <summary>
        /// File > Exit, then the folder goes.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Ui.Run(() =>
                {
                    if (!Form.IsDisposed)
                        ((MenuItem)Ui.Field(Form, "exitFileItem")).PerformClick();
                });
            }
            finally
            {
                Directory.Delete(Folder, true);
            }
        }
    }
}
