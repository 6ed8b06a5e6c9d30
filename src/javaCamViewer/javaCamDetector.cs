/*
 * Detects motion by comparing each grayscale, pixellated frame with a background frame that drifts
 * toward incoming frames, thresholding the difference and collecting size-filtered blobs. When
 * motion level calculation is on and a start-up delay has run down, up to four blobs are outlined
 * in red on the caller's frame, their areas feed MotionLevel, and their positions may go to
 * DebugWriter. With face detection on, an unmarked copy of the frame goes to a background thread
 * that runs a Haar face cascade and raises AlertFaceDetected. Reset returns to the first-frame
 * state and aborts those threads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VideoSource;

using System.Threading;

using System.IO;
using System.Drawing;
using AForge.Imaging.Filters;
using System.Drawing.Imaging;
using AForge.Imaging;
using Accord.Vision;
using Accord.Vision.Detection;
using Accord.Vision.Detection.Cascades;

namespace javaCamViewer
{
    public class javaCamDetector : IMotionDetector
    {
        private IFilter grayscaleFilter = Grayscale.CommonAlgorithms.BT709;
        private IFilter pixellateFilter = new Pixellate();
        private Difference differenceFilter = new Difference();
        /// <summary>
        /// Difference pixels reaching 33 turn white and the rest black, giving the blob counter a
        /// binary mask.
        /// </summary>
        private Threshold thresholdFilter = new Threshold(pixelChangeThreshold);
        /// <summary>
        /// Blends the background toward the current frame, so slow changes fade into it.
        /// </summary>
        private MoveTowards moveTowardsFilter = new MoveTowards();
        private FiltersSequence processingFilter = new FiltersSequence();
        private BlobCounter blobCounter = new BlobCounter();
        private Accord.Vision.Detection.HaarObjectDetector _haarDetector;
        /// <summary>
        /// Processed reference frame; null means the next frame becomes the new background and is
        /// not analysed.
        /// </summary>
        private Bitmap backgroundFrame;
        private BitmapData bitmapData;
        /// <summary>
        /// -1 before the countdown starts, milliseconds left while it runs, 0 once blobs may be
        /// reported.
        /// </summary>
        private int currentDelay = -1;
        /// <summary>
        /// Time of the previous analysed frame; MinValue only until the first one, which starts the
        /// countdown.
        /// </summary>
        private DateTime lastTime = DateTime.MinValue;
        private int counter;
        private const int startMotionDelay = 10000;
        private const int pixelChangeThreshold = 33;
        private const int minMotionObjectWidth = 65;
        private const int minMotionObjectHeight = 55;
        private const int maxMotionObjectWidth = 305;
        private const int maxMotionObjectHeight = 285;
        private const int maxBlobObjectsToHighlight = 4;
        /// <summary>
        /// More requests while six face searches run are skipped.
        /// </summary>
        private const int MAX_THREADCOUNT = 6;

        private readonly HaarCascade _haarClassifier = new FaceHaarCascade();
        private const int face_MinSize = 50; // >= 1
        /// <summary>
        /// Running face searches; the list is also the lock for adding and removing them.
        /// </summary>
        private List<Thread> _threadDetectFaces = new List<Thread>();

        public StreamWriter DebugWriter { get; set; }

        private bool calculateMotionLevel = false;
        public bool MotionLevelCalculation { get { return calculateMotionLevel; } set { calculateMotionLevel = value; } }
        private int width, height;
        private int pixelsChanged;
        /// <summary>
        /// Summed area of highlighted blobs over the frame area, e.g. one 100x80 blob in a 320x240
        /// frame gives 8000 / 76800 ≈ 0.104.
        /// </summary>
        public double MotionLevel { get { return (double)pixelsChanged / (width * height); } }
        
        private bool faceDetectionEnable = false;
        public bool EnableFaceDetection { get { return faceDetectionEnable; } set { faceDetectionEnable = value; } }
        
        private EventHandler alertFaceDetectedFunc = null;
        /// <summary>
        /// Invoked on a face detection thread, with the face count as sender and null event args.
        /// </summary>
        public EventHandler AlertFaceDetected { get { return alertFaceDetectedFunc; } set { alertFaceDetectedFunc = value; } }

        //
        // Constructor
        public javaCamDetector()
        {
            // create filters sequence
            processingFilter.Add(grayscaleFilter);
            // Grayscale then pixellate yields the 8-bit image that ProcessFrame locks.
            processingFilter.Add(pixellateFilter);
            // configure blob counter
            blobCounter.MinWidth = minMotionObjectWidth;
            blobCounter.MinHeight = minMotionObjectHeight;
            blobCounter.MaxWidth = maxMotionObjectWidth;
            blobCounter.MaxHeight = maxMotionObjectHeight;
            blobCounter.FilterBlobs = true;
            // Keeps blobs inside the size limits, in size order.
            blobCounter.ObjectsOrder = ObjectsOrder.Size;
            // Searches faces of at least 50 pixels, growing the window by 1.2 from small to large;
            // channel 0 suits the one-channel grayscale input.
            _haarDetector = new HaarObjectDetector(_haarClassifier, face_MinSize, ObjectDetectorSearchMode.NoOverlap, 1.2f, ObjectDetectorScalingMode.SmallerToGreater);
            _haarDetector.Channel = 0;
        }

        // Reset motion detector to initial state
        public void Reset()
        {
            // forget previous frame
            if (backgroundFrame != null)
            {
                // Without a background, the next frame becomes the new reference.
                backgroundFrame.Dispose();
                backgroundFrame = null;
            }
            counter = 0;
            // With -1 and MinValue the start-up countdown begins again.
            currentDelay = -1;
            lastTime = DateTime.MinValue;
            // Running searches are stopped before the shared detector is replaced.
            ResetThreads();
            _haarDetector = new HaarObjectDetector(_haarClassifier, face_MinSize, ObjectDetectorSearchMode.NoOverlap, 1.2f, ObjectDetectorScalingMode.SmallerToGreater);
            _haarDetector.Channel = 0;
        }

        // Process new video frame
        public void ProcessFrame(ref Bitmap image)
        {
            Rectangle[] objectsRectangles;
            // save image dimensions
            if (backgroundFrame == null)
            {
                // first frame
                backgroundFrame = processingFilter.Apply(image);
                // Later frames are locked with this size, so they must keep these dimensions.
                width = image.Width;
                height = image.Height;
                return;    // ignore first frame
            }
            else
            {
                // apply the filters sequence
                Bitmap currentFrame = null;
                try
                {
                    currentFrame = processingFilter.Apply(image);
                    // set temporary background frames for difference
                    counter++;
                    // The background moves toward the current frame on every second processed
                    // frame.
                    if (counter == 2)
                    {
                        counter = 0;
                        moveTowardsFilter.OverlayImage = currentFrame;
                        moveTowardsFilter.ApplyInPlace(backgroundFrame);
                    }

                    differenceFilter.OverlayImage = backgroundFrame;

                    // Difference, Threshold and the blob counter all work in place on these locked
                    // 8-bit bits; they are unlocked before the frame is disposed.
                    bitmapData = currentFrame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
                    // apply difference filter and look up motioned objects
                    differenceFilter.ApplyInPlace(bitmapData);
                    thresholdFilter.ApplyInPlace(bitmapData);
                    // locate objects
                    blobCounter.ProcessImage(bitmapData);
                    objectsRectangles = blobCounter.GetObjectsRectangles();
                    currentFrame.UnlockBits(bitmapData);
                    currentFrame.Dispose();
                    currentFrame = null;
                }
                catch (Exception)
                {
                    // Any failure counts as a frame without motion.
                    objectsRectangles = null;
                }
                finally
                {
                    // A failure skips the Dispose above, so the processed frame is released here.
                    if (currentFrame != null)
                        currentFrame.Dispose();
                }

               // With calculation off nothing is drawn or timed, and lastTime stays unset, so the
               // countdown never starts.
               if (calculateMotionLevel == false ) 
                    return;

                // Cleared per analysed frame, so MotionLevel is 0 when nothing was highlighted.
                pixelsChanged = 0;
                Bitmap alertbitmap;
                // highlight rectangles
                if ((objectsRectangles != null) && (objectsRectangles.Length > 0) && (currentDelay == 0))
                {
                    // Cloned before drawing so the face search sees the frame without red boxes.
                    alertbitmap = (Bitmap)image.Clone();
                    Graphics g = Graphics.FromImage(image);
                    using (Pen redPen = new Pen(Color.Red, 1))
                    {
                        int n = 0;
                        // draw rectangles around motioned objects
                        foreach (Rectangle rc in objectsRectangles)
                        {
                            g.DrawRectangle(redPen, rc);

                            if (calculateMotionLevel)
                                pixelsChanged += rc.Width * rc.Height;

                            // Only the first four blobs in size order are outlined and counted.
                            if (++n == maxBlobObjectsToHighlight)
                                break;
                        }
                    }
                    g.Dispose();
                    
                    if (faceDetectionEnable)
                    {
                        lock (_threadDetectFaces)
                        {
                            if (_threadDetectFaces.Count < MAX_THREADCOUNT)
                            {
                                ParameterizedThreadStart pts = new ParameterizedThreadStart(DetectFaces);
                                Thread thr = new Thread(pts);
                                thr.IsBackground = true;
                                // The thread gets its own copy and disposes it, because
                                // alertbitmap is disposed at the end of this block.
                                thr.Start(alertbitmap.Clone());
                                _threadDetectFaces.Add(thr);
                            }
                        }
                    }

                    if (DebugWriter != null)
                        try
                        {
                            StringBuilder pos = new StringBuilder(300);
                            // Writes count:{[x,y],[w,h]},..., e.g.
                            // 2:{[10,20],[70,60]},{[200,40],[90,80]}; the count is capped at four.
                            int n = (objectsRectangles.Length > maxBlobObjectsToHighlight) ? maxBlobObjectsToHighlight : objectsRectangles.Length;                        
                            pos.Append(n).Append(':');//big or <=4

                            n = 0;
                            // write positions of motioned objects
                            foreach (Rectangle rc in objectsRectangles)
                            {
                                pos.Append("{[").Append(rc.X).Append(',')
                                    .Append(rc.Y).Append("],[").Append(rc.Width).Append(',')
                                    .Append(rc.Height).Append("]},");
                                if (++n == maxBlobObjectsToHighlight)
                                    break;
                            }
                            if (pos.ToString().EndsWith(","))
                                pos = pos.Remove(pos.Length - 1, 1);                          
                            DebugWriter.WriteLine(pos.ToString());
                        }
                        catch (Exception)
                        {
                            // A failed write switches logging off rather than failing on every
                            // frame.
                            DebugWriter = null;
                        }
                    alertbitmap.Dispose();
                }
                else
                {
                    if (currentDelay > 0)
                    {
                        // Subtracts the time since the previous frame; frames 200 ms apart take
                        // about 50 frames to use up 10000 ms.
                        currentDelay -= (int)DateTime.Now.Subtract(lastTime).TotalMilliseconds;
                        if (currentDelay <= 0)
                        {
                            // destroy the frame, so it is reinitialized on next motion detection
                            if (backgroundFrame != null)
                            {
                                // When the delay ends, the next frame becomes a fresh background,
                                // and currentDelay 0 lets blobs through.
                                backgroundFrame.Dispose();
                                backgroundFrame = null;
                            }
                            counter = 0;
                            currentDelay = 0;
                        }
                    }
                    else if (lastTime == DateTime.MinValue )//had a motioned
                    {
                        // Only the first analysed frame after a reset, with lastTime still
                        // MinValue, starts the countdown.
                        currentDelay = startMotionDelay;
                    }
                }
                lastTime = DateTime.Now;
            }
        }
        /// <summary>
        /// Runs on its own thread with a frame it owns: grayscale conversion, a face search taken
        /// in turn with other threads, disposal of the frame, an alert when at least one face is
        /// found, then removal of its thread from the list; errors end it quietly.
        /// </summary>
        private void DetectFaces(object frame)
        {
            try
            {
                Rectangle[] faces = null;
                Bitmap alertbitmap = (Bitmap)frame;
                try
                {
                    Grayscale grayscaleFilter = Grayscale.CommonAlgorithms.BT709;
                    // The threads take turns: the detector and its cascade keep state while they
                    // search a frame.
                    using (Bitmap grayBitmap = grayscaleFilter.Apply(alertbitmap))
                    lock (_haarClassifier)
                        faces = _haarDetector.ProcessFrame(grayBitmap);
                }
                catch { }
                // Disposed whether or not the search succeeded.
                alertbitmap.Dispose();

                if (faces != null && faces.Length > 0 && alertFaceDetectedFunc != null)
                    alertFaceDetectedFunc(faces.Length, null);

                lock (_threadDetectFaces)
                {
                    // Frees a slot so ProcessFrame can start another search.
                    _threadDetectFaces.Remove(Thread.CurrentThread);
                }
            }
            catch { }

        }

        /// <summary>
        /// Aborts every live face thread and empties the list back to front, so removals don't
        /// shift entries still to visit; a failure on one thread doesn't stop the rest.
        /// </summary>
        private void ResetThreads()
        {
            lock (_threadDetectFaces)
            {
                if (_threadDetectFaces.Count > 0)
                    for (int i = _threadDetectFaces.Count - 1; i >= 0; i--)
                        try
                        {
                            Thread thr = _threadDetectFaces[i];
                            try
                            {
                                if (thr != null && thr.IsAlive)
                                {
                                    thr.Abort();
                                }
                            }
                            catch { }
                            _threadDetectFaces.RemoveAt(i);
                        }
                        catch { }
            }
        }

    }
}
