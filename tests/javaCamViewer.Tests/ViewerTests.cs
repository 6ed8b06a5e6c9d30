/*
 * Covers settings, the sources, the status bar, saving the feed, the timestamp and the tray, each
 * run on a fresh Viewer with its own config file and folders. Most tests start the viewer on the
 * test camera's jpeg or mjpeg URL and compare the requests the camera logged after a mark. Other
 * tests read the config file back with XPath after Exit, or check pixels of the drawn window and
 * of frames. Modal dialogs are opened with Ui.Post and closed from the test thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using Tiger.Video.VFW;
using Xunit;

namespace javaCamViewer.Tests
{
    /// <summary>
    /// Settings, the sources, the status bar, saving the feed, the timestamp and the tray.
    /// </summary>
    public class ViewerTests
    {
        /// <summary>
        /// Returns the element's text under the root, or null when the element is missing or Exit
        /// has not written it.
        /// </summary>
        private static string Setting(string configFile, string name)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(configFile);
            XmlNode node = xml.SelectSingleNode("/javaCamViewer/" + name);
            return node == null ? null : node.InnerText;
        }

        private static bool ShowsCameraFrame(Viewer viewer)
        {
            // Below the face, the camera's frames are plain green.
            using (Bitmap screen = viewer.Screen())
            {
                // Samples the middle of the window ten pixels above its bottom edge and accepts
                // each channel within 19 of the frame background (90, 120, 90).
                Color pixel = screen.GetPixel(screen.Width / 2, screen.Height - 10);
                return Math.Abs(pixel.R - 90) < 20 && Math.Abs(pixel.G - 120) < 20 && Math.Abs(pixel.B - 90) < 20;
            }
        }

        [Fact]
        public void SettingsAreAppliedAndWrittenBackOnExit()
        {
            // A source name that makes the title longer than the tray takes does not stop the
            // settings after it.
            using (Viewer viewer = new Viewer("<source_url></source_url><source_name>" + new string('n', 60) + "</source_name>" +
                "<motion_alarm>false</motion_alarm><save_on_motion>true</save_on_motion><draw_timestamp>true</draw_timestamp>" +
                "<timestamp_format>HH:mm</timestamp_format><detection_enable>true</detection_enable>"))
            {
                // Waits until the last listed setting shows on its menu item before checking the
                // others.
                Ui.WaitUntil(() => viewer.Checked("menuEnableFaceDetection"));
                Assert.False(viewer.Checked("motionAlarmItem"));
                Assert.True(viewer.Checked("detectorSaveItem"));
                Assert.True(viewer.Checked("menuDrawTimestamp"));

                // Snapshot on motion is turned on from the menu, not from the file, so the value
                // written on Exit must come from the running form.
                viewer.Click("detectorSaveSnapshot");
                viewer.Click("exitFileItem");
                // Booleans are written back as True or False.
                Assert.Equal("False", Setting(viewer.ConfigFile, "motion_alarm"));
                Assert.Equal("True", Setting(viewer.ConfigFile, "snapshot_on_motion"));
                Assert.Equal("HH:mm", Setting(viewer.ConfigFile, "timestamp_format"));
                // The path is written back with a trailing backslash, though it was given without
                // one.
                Assert.Equal(Path.Combine(viewer.Folder, "save") + "\\", Setting(viewer.ConfigFile, "save_path"));
            }

            // Without a config file, Exit makes one from config_default and fills it.
            using (Viewer viewer = new Viewer(null))
            {
                Ui.WaitUntil(() => Ui.Run(() => viewer.Form.Visible));
                viewer.Click("exitFileItem");
                // Both values come from config_default, because no config file was written for
                // this viewer.
                Assert.Equal("True", Setting(viewer.ConfigFile, "motion_alarm"));
                Assert.Equal("ddd MM/dd/yyyy HH:mm:ss", Setting(viewer.ConfigFile, "timestamp_format"));
            }
        }

        [Fact]
        public void FileFromTheCommandLinePlaysAndKeepsPlaying()
        {
            string file = Path.Combine(Path.GetTempPath(), "jcv-" + Guid.NewGuid().ToString("N") + ".avi");
            AVIWriter writer = new AVIWriter("wmv3");
            writer.Open(file, 320, 240);
            // 100 frames with the face fixed at x = 100 and the corner numbers cycling 0 to 19
            // five times.
            for (int i = 0; i < 100; i++)
                using (Bitmap frame = TestCamera.Frame(100, i % TestCamera.Frames))
                    writer.AddFrame(frame);
            writer.Dispose();

            // The config's saved camera source does not replace the file.
            int mark = TestCamera.Mark;
            // Escape turns the URL's & into an entity, so the config stays valid XML.
            using (Viewer viewer = new Viewer("<source_url>" + SecurityElement.Escape(TestCamera.Mjpeg) + "</source_url><source_type>mjpeg</source_type>", "/file", file))
            {
                Ui.WaitUntil(() => ShowsCameraFrame(viewer));
                Assert.Equal(320, viewer.Camera.Width);
                // No stream request since the mark shows the saved mjpeg source was never opened.
                Assert.DoesNotContain("videostream.cgi", TestCamera.RequestsSince(mark));
            }
            File.Delete(file);
        }

        [Fact]
        public void JpegUrlFromTheMenuShowsTheCamerasSnapshots()
        {
            int mark = TestCamera.Mark;
            using (Viewer viewer = new Viewer(""))
            {
                // Posted rather than run, because the URL dialog is modal and Ui.Run would wait on
                // it until its timeout.
                Ui.Post(() => ((MenuItem)Ui.Field(viewer.Form, "openURLFileItem")).PerformClick());
                Form urlForm = Ui.WaitForForm("URLForm");
                Ui.Run(() => ((Button)urlForm.AcceptButton).PerformClick());
                Ui.WaitUntil(() => ShowsCameraFrame(viewer));
                // The default URL is accepted and requested with resolution=32 appended.
                Assert.Contains("/snapshot.cgi?user=admin&pwd=&resolution=32", TestCamera.RequestsSince(mark));
            }
        }

        [Fact]
        public void MjpegUrlFromTheCommandLineShowsTheStream()
        {
            int mark = TestCamera.Mark;
            using (Viewer viewer = new Viewer("", "/mjpeg-url", TestCamera.Mjpeg))
            {
                Ui.WaitUntil(() => ShowsCameraFrame(viewer));
                Assert.Contains("/videostream.cgi", TestCamera.RequestsSince(mark));
            }
        }

        [Fact]
        public void SaveSourceUrlIsOpenedAtTheNextStart()
        {
            using (Viewer viewer = new Viewer(""))
            {
                Ui.Post(() => ((MenuItem)Ui.Field(viewer.Form, "menuSaveSource")).PerformClick());
                // With no source open, saving reports this and writes no source_url.
                Assert.Equal("No source URL to save.", Ui.CloseMessageBox());
                Assert.Null(Setting(viewer.ConfigFile, "source_url"));
            }

            using (Viewer viewer = new Viewer("", "/jpeg-url", TestCamera.Jpeg))
            {
                Ui.Post(() => ((MenuItem)Ui.Field(viewer.Form, "menuSaveSource")).PerformClick());
                Assert.Equal("Source URL saved to config file.", Ui.CloseMessageBox());
                Assert.Equal(TestCamera.Jpeg, Setting(viewer.ConfigFile, "source_url"));
                // The source type is saved next to the URL, so the next start knows how to read
                // it.
                Assert.Equal("jpeg", Setting(viewer.ConfigFile, "source_type"));

                // Exit writes the config before the second viewer reads it.
                viewer.Click("exitFileItem");
                int mark = TestCamera.Mark;
                // Given after the harness's own /config, this makes the second viewer read the
                // first viewer's file.
                using (Viewer next = new Viewer(null, "/config", viewer.ConfigFile))
                {
                    Ui.WaitUntil(() => ShowsCameraFrame(next));
                    Assert.Contains("/snapshot.cgi", TestCamera.RequestsSince(mark));
                }
            }
        }

        [Fact]
        public void StatusBarShowsFramesAndBytesPerSecond()
        {
            using (Viewer viewer = new Viewer("", "/mjpeg-url", TestCamera.Mjpeg))
            {
                StatusBarPanel fps = (StatusBarPanel)viewer.Field("fpsPanel");
                StatusBarPanel info = (StatusBarPanel)viewer.Field("infoPanel");
                Ui.WaitUntil(() => Ui.Run(() => fps.Text.EndsWith(" fps") && !fps.Text.StartsWith("0.00")));
                // The rate has one of three units, such as 12.5 Kbps.
                Assert.Matches(@"^\d+(\.\d+)? (B|Kb|Mb)ps$", Ui.Run(() => info.Text));
            }
        }

        [Fact]
        public void SaveFeedWritesEveryFrameToAnAvi()
        {
            using (Viewer viewer = new Viewer("<save_prefix>feed</save_prefix>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                // Waits for a first frame so that saving starts on a running stream.
                viewer.LastFrame().Dispose();
                viewer.Click("menuSaveFeed");
                StatusBarPanel info = (StatusBarPanel)viewer.Field("infoPanel");
                // The count must be above zero; " 0 frame" needs a space before the zero, so a
                // count such as 10 still passes.
                Ui.WaitUntil(() => Ui.Run(() => info.Text.Contains("frame(s) saved") && !info.Text.Contains(" 0 frame")));
                // Turning saving off again before the file is opened.
                viewer.Click("menuSaveFeed");

                string file = viewer.Files("save", "feed_*.avi").Single();
                AVIReader reader = new AVIReader();
                reader.Open(file);
                Assert.True(reader.Length > 0);
                Assert.Equal(new Size(320, 240), new Size(reader.Width, reader.Height));
                using (Bitmap first = (Bitmap)Image.FromStream(new MemoryStream(reader.GetNextFrame())))
                    Assert.Equal(320, first.Width);
                reader.Dispose();
            }
        }

        [Fact]
        public void DrawTimestampWritesOnEachFrame()
        {
            // The alarm is off, so red outlines cannot be mistaken for timestamp text.
            using (Viewer viewer = new Viewer("<motion_alarm>false</motion_alarm>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                Func<Bitmap, bool> stamped = frame =>
                {
                    // The text goes on the plain background above the face.
                    for (int y = 4; y < 20; y++)
                        for (int x = 20; x < 120; x++)
                            if (frame.GetPixel(x, y).R > 200)
                                return true;
                    return false;
                };
                using (Bitmap frame = viewer.LastFrame())
                    Assert.False(stamped(frame));
                viewer.Click("menuDrawTimestamp");
                Ui.WaitUntil(() => { using (Bitmap frame = viewer.LastFrame()) return stamped(frame); });
            }
        }

        [Fact]
        public void ClosingHidesToTheTrayAndTrayExitSaves()
        {
            using (Viewer viewer = new Viewer("<motion_alarm>false</motion_alarm>"))
            {
                Ui.WaitUntil(() => Ui.Run(() => viewer.Form.Visible));
                // Closing only hides the form, so it is neither visible nor disposed afterwards.
                Ui.Run(() => viewer.Form.Close());
                Assert.False(Ui.Run(() => viewer.Form.Visible));
                Assert.False(Ui.Run(() => viewer.Form.IsDisposed));

                // The tray's Open item shows the form again.
                Ui.Run(() => ((ToolStripMenuItem)Ui.Field(viewer.Form, "openToolStripMenuItem")).PerformClick());
                Assert.True(Ui.Run(() => viewer.Form.Visible));

                Ui.Run(() => ((ToolStripMenuItem)Ui.Field(viewer.Form, "exitToolStripMenuItem")).PerformClick());
                Assert.True(Ui.Run(() => viewer.Form.IsDisposed));
                // Exiting from the tray disposes the form and writes the config, keeping the alarm
                // off.
                Assert.Equal("False", Setting(viewer.ConfigFile, "motion_alarm"));
            }
        }
    }
}
