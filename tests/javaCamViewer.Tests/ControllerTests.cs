using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace javaCamViewer.Tests
{
    /// <summary>
    /// The camera controller, the preset at start and the folder menu items, checked against
    /// what the camera stand-in and the shell stand-in received.
    /// </summary>
    public class ControllerTests
    {
        private const string host = "127.0.0.1";

        /// <summary>
        /// Tools > Camera controller on a viewer of the camera's stream, once it has read the
        /// camera's parameters.
        /// </summary>
        private static ControlForm OpenController(Viewer viewer)
        {
            viewer.Click("menuCameraController");
            ControlForm form = (ControlForm)viewer.Field("ctrlForm");
            // The title leaves "Loading..." once the form has settled; the tests below see "Camera
            // Control", "Error" or "Not Connected" there.
            Ui.WaitUntil(() => Ui.Run(() => form.Text) != "Loading...");
            return form;
        }

        /// <summary>
        /// The camera's brightness, contrast and flip back at their start values.
        /// </summary>
        private static void ResetCamera()
        {
            // Parameter numbers as CameraServer names them: 1 brightness, 2 contrast, 5 flip, each
            // set to its start value.
            MainMod.cameraCameraControl("1", "128", host, "");
            MainMod.cameraCameraControl("2", "2", host, "");
            MainMod.cameraCameraControl("5", "0", host, "");
        }

        private static void Press(ControlForm form, string control)
        {
            Ui.Press((Control)Ui.Run(() => Ui.Field(form, control)));
        }

        private static string[] Commands(int mark)
        {
            // Only command=N and param=N&value=N survive, so
            // "/decoder_control.cgi?user=admin&pwd=&command=35" gives "command=35".
            return Regex.Matches(TestCamera.RequestsSince(mark), @"(command=\d+|param=\d+&value=\d+)").Cast<Match>().Select(m => m.Value).ToArray();
        }

        [Fact]
        public void CameraControllerShowsTheCameraAndSendsItsButtons()
        {
            ResetCamera();
            // With flip set to 3, the viewer is expected to end up with both ptzFlip and ptzMirror
            // on, as asserted below.
            MainMod.cameraCameraControl("5", "3", host, "");
            using (Viewer viewer = new Viewer("<motion_alarm>false</motion_alarm>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                ControlForm form = OpenController(viewer);
                Assert.Equal("Camera Control", Ui.Run(() => form.Text));
                // Beside the main window, or over its right edge where the screen ends.
                Assert.Contains(Ui.Run(() => form.Left), Ui.Run(() => new[] { viewer.Form.Right, viewer.Form.Right - form.Width }));
                Assert.Equal(Ui.Run(() => viewer.Form.Top), Ui.Run(() => form.Top));
                // The box shows brightness in steps of 16, so the camera's 128 reads as 8; the
                // plus button later sends 144.
                Assert.Equal("8", Ui.Run(() => ((TextBox)Ui.Field(form, "txtBrightness")).Text));
                Assert.Equal("2", Ui.Run(() => ((TextBox)Ui.Field(form, "txtContrast")).Text));
                Assert.Equal(0, Ui.Run(() => ((ComboBox)Ui.Field(form, "cboResolution")).SelectedIndex));
                Assert.Equal(0, Ui.Run(() => ((ComboBox)Ui.Field(form, "cboMode")).SelectedIndex));
                Assert.True(viewer.Form.ptzFlip && viewer.Form.ptzMirror);

                int mark = TestCamera.Mark;
                foreach (string control in new[] { "btnMoveCenter", "btnZoomIn", "btnZoomOut", "btnHPatrol_On", "btnHPatrol_Off",
                    "btnVPatrol_On", "btnVPatrol_Off", "btnIO_On", "btnIO_Off", "btnBrightnessPlus", "btnContrastMinus" })
                    Press(form, control);
                Ui.Run(() => ((ToolStripMenuItem)Ui.Field(form, "menuSet_1")).PerformClick());
                Ui.Run(() => ((ToolStripMenuItem)Ui.Field(form, "menuRec_9")).PerformClick());
                // Read in order: centre sends 25 then the stop 1, zoom in 18 and 19, zoom out 16
                // and 17; each patrol and IO button sends one command; brightness goes 128 to 144,
                // contrast 2 to 1; saving preset 1 is 30 and recalling preset 9 is 47.
                Assert.Equal(new[] { "command=25", "command=1", "command=18", "command=19", "command=16", "command=17",
                    "command=28", "command=29", "command=26", "command=27", "command=94", "command=95",
                    "param=1&value=144", "param=2&value=1", "command=30", "command=47" }, Commands(mark));

                // The menu item hides and shows it; closing it unticks the menu item.
                viewer.Click("menuCameraController");
                Assert.False(Ui.Run(() => form.Visible));
                viewer.Click("menuCameraController");
                Assert.True(Ui.Run(() => form.Visible));
                Ui.Run(() => form.Close());
                Assert.False(viewer.Checked("menuCameraController"));
            }
        }

        [Fact]
        public void UsePresetRecallsThePresetAtStart()
        {
            int mark = TestCamera.Mark;
            using (Viewer viewer = new Viewer("", "/mjpeg-url", TestCamera.Mjpeg, "/usepreset", "3"))
            {
                // Waits for the first decoder request, since the preset is sent some time after
                // the viewer starts; preset 3 is recalled with 35, just as preset 9 gave 47 above.
                Ui.WaitUntil(() => TestCamera.RequestsSince(mark).Contains("decoder_control"));
                Assert.Contains("/decoder_control.cgi?user=admin&pwd=&command=35", TestCamera.RequestsSince(mark));
            }
        }

        /// <summary>
        /// These act on descriptor 2 itself, so whatever the process writes to standard error lands
        /// in the file.
        /// </summary>
        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [DllImport("libc")]
        private static extern int open(string path, int flags, int mode);

        [DllImport("libc")]
        private static extern int close(int fd);

        [Fact]
        public void ViewFolderItemsHandTheFoldersToTheShell()
        {
            using (Viewer viewer = new Viewer(""))
            {
                // The shell stand-in prints on the process's standard error.
                string output = Path.Combine(viewer.Folder, "shell.txt");
                int saved = dup(2);
                // Mode 0x1a4 is octal 0644.
                int file = open(output, 0x41 /* O_WRONLY | O_CREAT */, 0x1a4);
                dup2(file, 2);
                try
                {
                    viewer.Click("menuOpenSaveFolder");
                    viewer.Click("menuSnapshotFolder");
                    viewer.Click("menuDebugFolder");
                }
                finally
                {
                    // Restored in finally so a failing click still gives standard error back; both
                    // the file and the saved copy are then closed.
                    dup2(saved, 2);
                    close(file);
                    close(saved);
                }
                string shell = File.ReadAllText(output);
                foreach (string sub in new[] { "save", "snapshot", "debug" })
                    Assert.Contains("file=" + Path.Combine(viewer.Folder, sub) + "\\ parameters= directory=" + Path.Combine(viewer.Folder, sub) + " show=1", shell);
            }
        }

        [Fact]
        public void MovesAreRemappedForFlipAndMirror()
        {
            ResetCamera();
            using (Viewer viewer = new Viewer("<motion_alarm>false</motion_alarm>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                ControlForm form = OpenController(viewer);
                int mark = TestCamera.Mark;
                // Each move sends a start and a stop: up 0/1, down 2/3, left 4/5, right 6/7, and
                // the diagonals 90 to 93 each followed by 1.
                foreach (bool flip in new[] { false, true })
                {
                    foreach (bool mirror in new[] { false, true })
                    {
                        viewer.Form.ptzFlip = flip;
                        viewer.Form.ptzMirror = mirror;
                        foreach (string move in new[] { "btnMoveUpLeft", "btnMoveUp", "btnMoveUpRight", "btnMoveLeft", "btnMoveRight", "btnMoveDownLeft", "btnMoveDown", "btnMoveDownRight" })
                            Press(form, move);
                    }
                }
                // Rows are (flip, mirror) = off/off, off/on, on/off, on/on. Mirror swaps left and
                // right (up-left 90 becomes 91, left 4/5 becomes 6/7); flip swaps up and down (up
                // 0/1 becomes 2/3, up-left 90 becomes 92).
                string[] expected = {
                    "90", "1", "0", "1", "91", "1", "4", "5", "6", "7", "92", "1", "2", "3", "93", "1",
                    "91", "1", "0", "1", "90", "1", "6", "7", "4", "5", "93", "1", "2", "3", "92", "1",
                    "92", "1", "2", "3", "93", "1", "4", "5", "6", "7", "90", "1", "0", "1", "91", "1",
                    "93", "1", "2", "3", "92", "1", "6", "7", "4", "5", "91", "1", "0", "1", "90", "1" };
                Assert.Equal(expected.Select(c => "command=" + c), Commands(mark));
            }

            // With ptz_override, the camera's flip is not taken.
            MainMod.cameraCameraControl("5", "3", host, "");
            using (Viewer viewer = new Viewer("<motion_alarm>false</motion_alarm><ptz_override>true</ptz_override>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                OpenController(viewer);
                Assert.False(viewer.Form.ptzFlip || viewer.Form.ptzMirror);
            }
        }

        [Fact]
        public void BrightnessAndContrastStayWithinTheirSteps()
        {
            ResetCamera();
            using (Viewer viewer = new Viewer("<motion_alarm>false</motion_alarm>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                ControlForm form = OpenController(viewer);
                int mark = TestCamera.Mark;
                // From 128 the brightness climbs in steps of 16 to a ceiling of 208, so the sixth
                // plus sends nothing; the minus presses then go from 192 down to a floor of 16,
                // twelve values, and the thirteenth sends nothing.
                for (int i = 0; i < 6; i++)
                    Press(form, "btnBrightnessPlus");
                for (int i = 0; i < 13; i++)
                    Press(form, "btnBrightnessMinus");
                for (int i = 0; i < 3; i++)
                    Press(form, "btnContrastPlus");
                for (int i = 0; i < 4; i++)
                    Press(form, "btnContrastMinus");
                string[] brightness = { "144", "160", "176", "192", "208", "192", "176", "160", "144", "128", "112", "96", "80", "64", "48", "32", "16" };
                // Contrast from 2 stops at 4 after two of the three plus presses, then falls to 1
                // after three of the four minus presses.
                string[] contrast = { "3", "4", "3", "2", "1" };
                Assert.Equal(brightness.Select(v => "param=1&value=" + v).Concat(contrast.Select(v => "param=2&value=" + v)), Commands(mark));
            }
        }

        [Fact]
        public void CameraCallsAreTrueOnlyForAnOkReply()
        {
            int mark = TestCamera.Mark;
            Assert.True(MainMod.cameraDecoderControl(4, host, "user=admin"));
            Assert.False(MainMod.cameraDecoderControl(-1, host, ""));
            // CameraServer answers camera_control with "ok." whenever it can store the value.
            Assert.True(MainMod.cameraCameraControl("3", "0", host, ""));
            // The camera has no parameter 9 and answers with an error status.
            Assert.False(MainMod.cameraCameraControl("9", "1", host, ""));
            Assert.True(MainMod.hitUrl("http://" + host + "/get_camera_params.cgi"));
            // An unknown path gets 404 from CameraServer.
            Assert.False(MainMod.hitUrl("http://" + host + "/nothing.cgi"));
            // command=-1 cannot match the \d+ pattern, and get_camera_params carries no
            // parameters, so neither shows here.
            Assert.Equal(new[] { "command=4", "param=3&value=0", "param=9&value=1" }, Commands(mark));
        }

        [Fact]
        public void ControllerWithoutAWorkingCameraSendsNothing()
        {
            // No camera answers on this address.
            using (Viewer viewer = new Viewer("", "/jpeg-url", "http://127.0.0.2/snapshot.cgi"))
            {
                ControlForm form = OpenController(viewer);
                Assert.Equal("Error", Ui.Run(() => form.Text));
                Press(form, "btnBrightnessPlus");
                Press(form, "btnMoveUp");
            }

            string file = Path.Combine(Path.GetTempPath(), "jcv-" + Guid.NewGuid().ToString("N") + ".avi");
            using (Viewer viewer = new Viewer("", "/file", file))
            {
                ControlForm form = OpenController(viewer);
                // A file source has no camera, so the form shows "Not Connected" and its buttons
                // must likewise do no harm.
                Assert.Equal("Not Connected", Ui.Run(() => form.Text));
                Press(form, "btnZoomIn");
                Press(form, "btnBrightnessPlus");
            }
        }
    }
}
