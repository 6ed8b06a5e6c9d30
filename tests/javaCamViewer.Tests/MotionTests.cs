/*
 * Covers the motion alarm, saving and snapshots on motion, the debug log, face alerts and the
 * detector's size rules. The viewer tests drive a MainForm on the mjpeg stream and read its
 * private fields and folders, while the detector test feeds javaCamDetector synthetic frames
 * directly. Every viewer wait that needs motion allows warmUpSeconds, so the detector's ten-second
 * warm-up fits inside it along with the time to connect.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Tiger.Video.VFW;
using Xunit;

namespace javaCamViewer.Tests
{
    /// <summary>
    /// The motion alarm, saving and snapshots on motion, debug info, face alerts, and the
    /// detector's rules. Each viewer waits out the detector's ten-second warm-up.
    /// </summary>
    public class MotionTests
    {
        /// <summary>
        /// Timeout for waits that must outlast the ten-second warm-up plus the time to connect and
        /// fill a clip.
        /// </summary>
        private const int warmUpSeconds = 40;

        private static bool ShowsAlarm(Viewer viewer)
        {
            using (Bitmap screen = viewer.Screen())
            {
                // The window's corner pixel is taken as its border; a strongly red one (R above
                // 200, G below 60) counts as the alarm being shown.
                Color border = screen.GetPixel(1, 1);
                return border.R > 200 && border.G < 60;
            }
        }

        private static bool HasRedOutline(Bitmap frame)
        {
            // Scans the whole frame and stops at the first strongly red pixel, so a 320 x 240
            // frame without one costs 76,800 GetPixel calls.
            for (int y = 0; y < frame.Height; y++)
                for (int x = 0; x < frame.Width; x++)
                {
                    Color c = frame.GetPixel(x, y);
                    if (c.R > 200 && c.G < 60 && c.B < 60)
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Waits until a motion clip has been armed, then stops the alarms and waits for the clip
        /// to close.
        /// </summary>
        private static void RecordUntilAlarmsStop(Viewer viewer)
        {
            // The writer field turning non-null is what marks a motion clip as armed.
            Ui.WaitUntil(() => viewer.Field("writer") != null, warmUpSeconds);
            // The ?? keeps the lambda from dereferencing null if the clip closes between checks;
            // the wait holds until at least eight frames are written, which the saving test then
            // relies on.
            Ui.WaitUntil(() => ((AVIWriter)viewer.Field("writer") ?? new AVIWriter("")).CurrentPosition >= 8);
            viewer.Click("motionAlarmItem");
            // The clip is not closed by the click itself, so the writer is still there right after
            // it.
            Assert.NotNull(viewer.Field("writer"));
            Ui.WaitUntil(() => viewer.Field("writer") == null);
        }

        [Fact]
        public void MotionAlarmOutlinesMovingObjectsUntilTurnedOff()
        {
            using (Viewer viewer = new Viewer("", "/mjpeg-url", TestCamera.Mjpeg))
            {
                // Both the border and the outline appear only after warm-up, so the first wait
                // takes the long timeout.
                Ui.WaitUntil(() => ShowsAlarm(viewer), warmUpSeconds);
                Ui.WaitUntil(() => { using (Bitmap frame = viewer.LastFrame()) return HasRedOutline(frame); });

                viewer.Click("motionAlarmItem");
                // Turning the alarm off clears the border at once, and a second later neither the
                // border nor the frame's outlines have come back.
                Assert.False(ShowsAlarm(viewer));
                Thread.Sleep(1000);
                Assert.False(ShowsAlarm(viewer));
                using (Bitmap frame = viewer.LastFrame())
                    Assert.False(HasRedOutline(frame));
            }
        }

        [Fact]
        public void SaveOnMotionWritesTheBufferedFramesOldestFirstAndClosesAfterTheAlarms()
        {
            using (Viewer viewer = new Viewer("<save_on_motion>true</save_on_motion><save_prefix>motion</save_prefix>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                RecordUntilAlarmsStop(viewer);

                AVIReader reader = new AVIReader();
                // Single asserts that exactly one clip with the prefix was written for the whole
                // run.
                reader.Open(viewer.Files("save", "motion_*.avi").Single());
                Assert.True(reader.Length >= 8);
                // The first six frames are the five buffered after the first alarm and the one
                // that started the writing, in the order the camera sent them.
                int previous = -1;
                for (int i = 0; i < 6; i++)
                {
                    using (Bitmap frame = (Bitmap)Image.FromStream(new MemoryStream(reader.GetNextFrame())))
                    {
                        int number = TestCamera.Number(frame);
                        if (previous != -1)
                            Assert.InRange((number - previous + TestCamera.Frames) % TestCamera.Frames, 1, TestCamera.Frames / 2 - 1);
                        previous = number;
                    }
                }
                // Must run before the using block ends, because the viewer's Dispose deletes the
                // folder holding the clip.
                reader.Dispose();
            }
        }

        [Fact]
        public void SnapshotOnMotionSavesTheFirstMotionFrame()
        {
            using (Viewer viewer = new Viewer("<save_on_motion>true</save_on_motion><snapshot_on_motion>true</snapshot_on_motion><save_prefix>motion</save_prefix>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                RecordUntilAlarmsStop(viewer);

                string clip = viewer.Files("save", "motion_*.avi").Single();
                string snapshot = viewer.Files("snapshot", "motion_*.jpg").Single();
                // The snapshot is named after its clip, so the two names match apart from the
                // extension.
                Assert.Equal(Path.GetFileNameWithoutExtension(clip), Path.GetFileNameWithoutExtension(snapshot));
                using (Bitmap image = new Bitmap(snapshot))
                    Assert.Equal(new Size(320, 240), image.Size);
            }
        }

        [Fact]
        public void MissingSnapshotPathWritesNoSnapshotAndKeepsShowing()
        {
            // This snapshot_path comes ahead of the harness's own and overrides it with a folder
            // that is never created.
            using (Viewer viewer = new Viewer("<save_on_motion>true</save_on_motion><snapshot_on_motion>true</snapshot_on_motion><snapshot_path>" +
                Path.GetTempPath() + "jcv-missing</snapshot_path>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                Ui.WaitUntil(() => viewer.Field("writer") != null, warmUpSeconds);
                // Gives the failing snapshot time to be tried while frames keep arriving.
                Thread.Sleep(1000);
                // The camera is not left locked: its window still draws.
                viewer.Screen().Dispose();
                viewer.LastFrame().Dispose();
                // No file starting with jcv-missing appears directly in the temp folder.
                Assert.Empty(Directory.GetFiles(Path.GetTempPath(), "jcv-missing*"));
            }
        }

        [Fact]
        public void WriteDebugInfoLogsAPositionLinePerMotionFrame()
        {
            using (Viewer viewer = new Viewer("<save_prefix>debug</save_prefix>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                viewer.Click("menuWriteDebugInfo");
                Ui.WaitUntil(() => ShowsAlarm(viewer), warmUpSeconds);
                Thread.Sleep(1000);
                // Turning debug info off again before the file is read.
                viewer.Click("menuWriteDebugInfo");

                string[] lines = File.ReadAllLines(viewer.Files("debug", "debug_*.txt").Single());
                Assert.NotEmpty(lines);
                // Each line is a count from 1 to 4, a colon, then that many brace groups of two
                // integer pairs, such as 1:{[10,60],[130,180]}.
                Assert.All(lines, line => Assert.Matches(@"^([1-4]):\{\[\d+,\d+\],\[\d+,\d+\]\}(,\{\[\d+,\d+\],\[\d+,\d+\]\})*$", line));
            }
        }

        [Fact]
        public void FaceDetectionAlertRequestsTheUrlWithTheFaceCount()
        {
            // Taken before the viewer starts, so only this viewer's requests are searched.
            int mark = TestCamera.Mark;
            using (Viewer viewer = new Viewer("<detection_enable>true</detection_enable><detection_alert_enable>true</detection_alert_enable>" +
                "<detection_alert_url>http://127.0.0.1/alert.cgi</detection_alert_url>", "/mjpeg-url", TestCamera.Mjpeg))
            {
                Ui.WaitUntil(() => TestCamera.RequestsSince(mark).Contains("/alert.cgi"), warmUpSeconds);
                // The test frames hold one face, so the count sent is 1.
                Assert.Contains("/alert.cgi?cnt=1", TestCamera.RequestsSince(mark));
            }
        }

        /// <summary>
        /// A 400 x 320 dark gray frame with white blocks, which gives exact blob sizes for the
        /// detector.
        /// </summary>
        private static Bitmap Blocks(params Rectangle[] blocks)
        {
            Bitmap frame = new Bitmap(400, 320);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.FromArgb(60, 60, 60));
                foreach (Rectangle block in blocks)
                    g.FillRectangle(Brushes.White, block);
            }
            return frame;
        }

        /// <summary>
        /// ProcessFrame takes the frame by ref, so whichever bitmap frame holds afterwards is the
        /// one disposed.
        /// </summary>
        private static double Level(javaCamDetector detector, params Rectangle[] blocks)
        {
            Bitmap frame = Blocks(blocks);
            detector.ProcessFrame(ref frame);
            frame.Dispose();
            return detector.MotionLevel;
        }

        [Fact]
        public void DetectorWarmsUpThenKeepsBlobsWithinItsSizeBoundsLargestFourFirst()
        {
            javaCamDetector detector = new javaCamDetector();
            detector.MotionLevelCalculation = true;
            Level(detector);
            // Motion during the ten-second warm-up is not reported; after it, the next frame is
            // the new background.
            for (int i = 0; i < 3; i++)
                Assert.Equal(0, Level(detector, new Rectangle(16 + 40 * i, 16, 96, 96)));
            // Sleeps past the ten-second warm-up; the two empty frames after it give a plain
            // background again.
            Thread.Sleep(10500);
            Level(detector);
            Level(detector);

            // 400 x 320 = 128,000 pixels, the divisor of every expected level.
            double area = 400 * 320;
            Assert.Equal(0, Level(detector, new Rectangle(16, 16, 64, 64)));
            Assert.Equal(0, Level(detector, new Rectangle(16, 16, 72, 48)));
            // 64 x 64 and 72 x 48 are dropped but 72 x 56 is kept, so 4032 / 128,000 = 0.0315; the
            // lower width bound lies above 64 and the lower height bound above 48.
            Assert.Equal(72 * 56 / area, Level(detector, new Rectangle(16, 16, 72, 56)));
            Assert.Equal(304 * 64 / area, Level(detector, new Rectangle(16, 16, 304, 64)));
            // Widths up to 304 are kept and 312 is dropped; heights behave the same way at 280 and
            // 288.
            Assert.Equal(0, Level(detector, new Rectangle(16, 16, 312, 64)));
            Assert.Equal(72 * 280 / area, Level(detector, new Rectangle(16, 16, 72, 280)));
            Assert.Equal(0, Level(detector, new Rectangle(16, 16, 72, 288)));

            // Five blobs: the four largest are outlined and counted.
            Assert.Equal((3 * 96 * 96 + 80 * 80) / area, Level(detector,
                new Rectangle(8, 8, 72, 64), new Rectangle(104, 8, 96, 96), new Rectangle(216, 8, 96, 96),
                new Rectangle(8, 160, 96, 96), new Rectangle(216, 160, 80, 80)));
        }
    }
}
