using System;
using System.Drawing;
using System.Windows.Forms;

namespace javaCamViewer
{
    /// <summary>
    /// Shows the camera's last frame inside a border that turns red while an alarm is on.
    /// </summary>
    public class CameraWindow : Control
    {
        private Camera camera;
        private bool alarm;

        public CameraWindow()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The camera shown, or null for none.
        /// </summary>
        public Camera Camera
        {
            get { return camera; }
            set
            {
                if (camera != null)
                {
                    camera.NewFrame -= new EventHandler(camera_NewFrame);
                    camera.Alarm -= new EventHandler(camera_Alarm);
                }
                camera = value;
                alarm = false;
                if (camera != null)
                {
                    camera.NewFrame += new EventHandler(camera_NewFrame);
                    camera.Alarm += new EventHandler(camera_Alarm);
                }
                Invalidate();
            }
        }

        public void ResetAlarm()
        {
            alarm = false;
            Invalidate();
        }

        private void camera_Alarm(object sender, EventArgs e)
        {
            alarm = true;
        }

        /// <summary>
        /// Runs on the camera's thread, so it only asks the UI thread to repaint, without waiting.
        /// </summary>
        private void camera_NewFrame(object sender, EventArgs e)
        {
            try
            {
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(Invalidate));
            }
            catch (InvalidOperationException)
            {
                // The window's handle went away while the camera was still running.
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            using (Pen pen = new Pen(alarm ? Color.Red : Color.Black, 2))
                g.DrawRectangle(pen, 1, 1, ClientSize.Width - 2, ClientSize.Height - 2);
            Camera cam = camera;
            if (cam != null)
            {
                cam.Lock();
                try
                {
                    if (cam.LastFrame != null)
                        g.DrawImage(cam.LastFrame, 2, 2, ClientSize.Width - 4, ClientSize.Height - 4);
                }
                finally
                {
                    cam.Unlock();
                }
            }
            base.OnPaint(pe);
        }
    }
}
