/*
 * Shows a video file, a polled JPEG URL or an MJPEG stream through a Camera, hands one shared
 * motion detector to every Camera, and records AVI files and JPEG snapshots around motion alarms.
 * OpenVideoSource builds the Camera and hooks its NewFrame and Alarm events. camera_Alarm arms a
 * short pre-motion frame buffer, and camera_NewFrame either fills that buffer or appends frames to
 * the AVIWriter. The one-second timerStats tick updates the status bar and counts down how long
 * recording continues after the last alarm. Command-line arguments are handled in MainForm_Shown
 * before the XML settings file is read, and settings are written back on a real exit; the writer
 * field is shared by the frame handler, the timer and menu handlers, which serialize on it with
 * lock.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Xml;
using System.IO;
using Tiger.Video.VFW;

namespace javaCamViewer
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Number of one-second samples in the ring that timerStats_Elapsed averages into the fps
        /// figure; with the 1000 ms timer this becomes a 15-second moving average once the ring is
        /// full.
        /// </summary>
        private const int statLength = 15;
        /// <summary>
        /// Also sizes preSaveBuffer; camera_NewFrame counts intervalsToSaveStart down by one per
        /// incoming frame while filling it, so the buffer holds this many frames.
        /// </summary>
        private const int saveStartIntervals = 5; // seconds of video to save before motion
        /// <summary>
        /// Checked in timerStats_Elapsed only while saveFeed is off; going past it closes the
        /// writer, and the next recorded frame opens a new file, so long motion runs are split into
        /// files of about this size plus whatever arrived within one tick.
        /// </summary>
        private const int maxSaveFrames = 2999; // maximum frames to save before triggering a movie save
        /// <summary>
        /// camera_Alarm turns this into timer ticks as saveExtended * (1000.0 /
        /// timerStats.Interval), which is 5 ticks with the 1000 ms interval set in
        /// InitializeComponent.
        /// </summary>
        private const int saveExtended = 5; // seconds of extended video to save after motion
        /// <summary>
        /// XPath of the root element both loadXmlSettings and saveXmlSettings work under; every
        /// setting is a direct child element of it.
        /// </summary>
        private const string XML_SETTINGS_PATH = "/javaCamViewer";
        /// <summary>
        /// Switches are compared with ==, so they are case-sensitive, and each one takes its value
        /// from the next argument.
        /// </summary>
        private const string CONFIG_CMDLINEARG = "/config";
        private const string FILE_CMDLINEARG = "/file";
        private const string JPEGURL_CMDLINEARG = "/jpeg-url";
        private const string MJPEGURL_CMDLINEARG = "/mjpeg-url";
        private const string USEPRESET_CMDLINEARG = "/usepreset";

        /// <summary>
        /// Ring slot the next timer tick writes; wraps to 0 after statLength - 1.
        /// </summary>
        private int statIndex = 0;
        /// <summary>
        /// Count of filled slots, capped at statLength, used as the divisor so early averages are
        /// not diluted by slots that were never written.
        /// </summary>
        private int statReady = 0;
        private int[] statCount = new int[statLength];

        // pre and post motion save related
        private Bitmap[] preSaveBuffer = null;
        /// <summary>
        /// Remaining timer ticks of post-motion recording; while above zero camera_NewFrame writes
        /// frames, and when timerStats_Elapsed brings it to zero the writer is closed.
        /// </summary>
        private int intervalsToSave = 0;
        /// <summary>
        /// Frames still to capture into preSaveBuffer after an alarm; camera_NewFrame counts it
        /// down, and motion recording does not start writing until it is zero.
        /// </summary>
        private int intervalsToSaveStart = 0;

        /// <summary>
        /// Open AVI output, or null when nothing is recorded; it is also the lock object for every
        /// write, set in camera_NewFrame and cleared only in CloseWriter.
        /// </summary>
        private AVIWriter writer = null;

        /// <summary>
        /// A single instance serves every Camera that OpenVideoSource creates; CloseFile calls
        /// Reset on it between sources.
        /// </summary>
        private IMotionDetector detector = new javaCamDetector();

        /// <summary>
        /// Debug log shared with the detector through its DebugWriter property; null while logging
        /// is off.
        /// </summary>
        private StreamWriter debugWriter = null;

        /// <summary>
        /// Created on demand by menuCameraController_Click with the sourceUrl current at that
        /// moment.
        /// </summary>
        private ControlForm ctrlForm;

        /// <summary>
        /// Mirrors detectorSaveItem.Checked and enables alarm-driven recording.
        /// </summary>
        private bool saveOnMotion = false;
        /// <summary>
        /// When set, the first buffered frame of a motion recording is also written as a JPEG.
        /// </summary>
        private bool snapshotOnMotion = false;
        /// <summary>
        /// Continuous recording: while true every frame is written, alarms no longer start or
        /// extend saving, and the maxSaveFrames split is skipped.
        /// </summary>
        private bool saveFeed = false;

        /// <summary>
        /// Only the two Exit menu items set this; without it a close by the user is cancelled and
        /// the window is hidden to the tray icon.
        /// </summary>
        private bool allowClose = false;

        /// <summary>
        /// Set for JPEG and MJPEG sources; any other source clears both.
        /// </summary>
        private string sourceUrl = null;
        /// <summary>
        /// Holds "jpeg" or "mjpeg", the same strings saveXmlSettings writes to source_type; null
        /// for a file source or before any source is opened.
        /// </summary>
        private string sourceType = null;

        // Save related defaults
        private string savePath = "c:\\";
        /// <summary>
        /// These folders, like savePath, are kept with a trailing backslash because file names are
        /// built by plain string concatenation.
        /// </summary>
        private string snapshotPath = "c:\\";
        private string debugPath = "c:\\";
        private string savePrefix = "JavaCam";
        /// <summary>
        /// Formats receive {0} = savePrefix and {1} = getDateString(), so the default gives
        /// JavaCam_ followed by the date string and .avi.
        /// </summary>
        private string saveFormat = "{0}_{1}.avi";
        private string snapshotFormat = "{0}_{1}.jpg";
        private string debugFormat = "{0}_{1}.txt";
        /// <summary>
        /// Placeholders {0} to {5} are year, month, day, hour, minute and second as getDateString
        /// supplies them; the default uses hyphens and a space so the result can sit inside a file
        /// name.
        /// </summary>
        private string dateFormat = "{0}-{1}-{2} {3}-{4}-{5}";

        /// <summary>
        /// Custom DateTime format handed to each Camera for the timestamp it draws.
        /// </summary>
        private string timestampFormat = "ddd MM/dd/yyyy HH:mm:ss";

        /// <summary>
        /// Passed unchanged to the AVIWriter constructor for every recording; the aviwriter_codec
        /// element can replace it.
        /// </summary>
        private string aviWriterCodec = "wmv3";

        // PTZ Controls
        public bool ptzFlip = false;
        /// <summary>
        /// The three PTZ flags are only read from and written to ptz_flip, ptz_mirror and
        /// ptz_override here; they are public for use outside this form.
        /// </summary>
        public bool ptzMirror = false;
        public bool ptzOverride = false;

        /// <summary>
        /// While empty, face-detection alerts are not sent whatever the menu says; only
        /// loadXmlSettings sets it.
        /// </summary>
        private string detectionAlertURL = "";

        /// <summary>
        /// Relative, so it resolves against the process's current directory unless /config replaces
        /// it.
        /// </summary>
        private string xmlSettingsFile = "config.xml";
        string[] appArgs;

        private System.Windows.Forms.MenuItem fileItem;
        private System.Windows.Forms.MenuItem openFileItem;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem exitFileItem;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Timers.Timer timerStats;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.StatusBarPanel fpsPanel;
        private System.Windows.Forms.StatusBarPanel infoPanel;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;

        public System.Windows.Forms.MenuItem menuCameraController;

        private System.Windows.Forms.MenuItem menuSaveSource;

        private CameraWindow cameraWindow;
        private System.Windows.Forms.MenuItem motionItem;
        private System.Windows.Forms.MenuItem openMJPEGFileItem;

        private System.Windows.Forms.MenuItem detectorSaveItem;
        private System.Windows.Forms.MenuItem detectorSaveSnapshot;

        private System.Windows.Forms.MenuItem menuView;
        private System.Windows.Forms.MenuItem menuOpenSaveFolder;
        private System.Windows.Forms.MenuItem menuSnapshotFolder;
        private System.Windows.Forms.MenuItem menuDebugFolder;

        private System.Windows.Forms.MenuItem menuTools;
        private System.Windows.Forms.MenuItem menuSaveFeed;
        private System.Windows.Forms.MenuItem menuWriteDebugInfo;
        private System.Windows.Forms.MenuItem menuDrawTimestamp;

        private System.Windows.Forms.MenuItem motionAlarmItem;

        /// <summary>
        /// No Interval is set, so the System.Timers.Timer default of 100 ms applies; it delays
        /// re-showing cameraWindow after a restore from the tray.
        /// </summary>
        private System.Timers.Timer timerDisplay;

        private System.Windows.Forms.MenuItem openURLFileItem;
        private System.Windows.Forms.MenuItem menuDetection;
        private System.Windows.Forms.MenuItem menuEnableFaceDetection;
        private System.Windows.Forms.MenuItem menuAlertOnDetection;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Arguments are only stored here; MainForm_Shown parses them once the window exists.
        /// </summary>
        public MainForm(string[] args)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            appArgs = args;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.fileItem = new System.Windows.Forms.MenuItem();
            this.openFileItem = new System.Windows.Forms.MenuItem();
            this.openURLFileItem = new System.Windows.Forms.MenuItem();
            this.openMJPEGFileItem = new System.Windows.Forms.MenuItem();
            this.menuSaveSource = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.exitFileItem = new System.Windows.Forms.MenuItem();
            this.motionItem = new System.Windows.Forms.MenuItem();
            this.motionAlarmItem = new System.Windows.Forms.MenuItem();
            this.detectorSaveItem = new System.Windows.Forms.MenuItem();
            this.detectorSaveSnapshot = new System.Windows.Forms.MenuItem();
            this.menuTools = new System.Windows.Forms.MenuItem();
            this.menuCameraController = new System.Windows.Forms.MenuItem();
            this.menuSaveFeed = new System.Windows.Forms.MenuItem();
            this.menuDrawTimestamp = new System.Windows.Forms.MenuItem();
            this.menuWriteDebugInfo = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuOpenSaveFolder = new System.Windows.Forms.MenuItem();
            this.menuSnapshotFolder = new System.Windows.Forms.MenuItem();
            this.menuDebugFolder = new System.Windows.Forms.MenuItem();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.timerStats = new System.Timers.Timer();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.fpsPanel = new System.Windows.Forms.StatusBarPanel();
            this.infoPanel = new System.Windows.Forms.StatusBarPanel();
            this.panel = new System.Windows.Forms.Panel();
            this.cameraWindow = new javaCamViewer.CameraWindow();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerDisplay = new System.Timers.Timer();
            this.menuDetection = new System.Windows.Forms.MenuItem();
            this.menuEnableFaceDetection = new System.Windows.Forms.MenuItem();
            this.menuAlertOnDetection = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.timerStats)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoPanel)).BeginInit();
            this.panel.SuspendLayout();
            this.trayMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileItem,
            this.motionItem,
            this.menuDetection,
            this.menuTools,
            this.menuView});
            // 
            // fileItem
            // 
            this.fileItem.Index = 0;
            this.fileItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.openFileItem,
            this.openURLFileItem,
            this.openMJPEGFileItem,
            this.menuSaveSource,
            this.menuItem1,
            this.exitFileItem});
            this.fileItem.Text = "&File";
            // 
            // openFileItem
            // 
            this.openFileItem.Index = 0;
            this.openFileItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.openFileItem.Text = "&Open File";
            this.openFileItem.Click += new System.EventHandler(this.openFileItem_Click);
            // 
            // openURLFileItem
            // 
            this.openURLFileItem.Index = 1;
            this.openURLFileItem.Shortcut = System.Windows.Forms.Shortcut.CtrlJ;
            this.openURLFileItem.Text = "Open &JPEG URL";
            this.openURLFileItem.Click += new System.EventHandler(this.openURLFileItem_Click);
            // 
            // openMJPEGFileItem
            // 
            this.openMJPEGFileItem.Index = 2;
            this.openMJPEGFileItem.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this.openMJPEGFileItem.Text = "Open &MJPEG URL";
            this.openMJPEGFileItem.Click += new System.EventHandler(this.openMJPEGFileItem_Click);
            // 
            // menuSaveSource
            // 
            this.menuSaveSource.Index = 3;
            this.menuSaveSource.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuSaveSource.Text = "&Save Source URL";
            this.menuSaveSource.Click += new System.EventHandler(this.menuSaveSource_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 4;
            this.menuItem1.Text = "-";
            // 
            // exitFileItem
            // 
            this.exitFileItem.Index = 5;
            this.exitFileItem.Text = "E&xit";
            this.exitFileItem.Click += new System.EventHandler(this.exitFileItem_Click);
            // 
            // motionItem
            // 
            this.motionItem.Index = 1;
            this.motionItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.motionAlarmItem,
            this.detectorSaveItem,
            this.detectorSaveSnapshot});
            this.motionItem.Text = "&Motion";
            // 
            // motionAlarmItem
            // 
            this.motionAlarmItem.Checked = true;
            this.motionAlarmItem.Index = 0;
            this.motionAlarmItem.Text = "&Enable motion alarm";
            this.motionAlarmItem.Click += new System.EventHandler(this.motionAlarmItem_Click);
            // 
            // detectorSaveItem
            // 
            this.detectorSaveItem.Index = 1;
            this.detectorSaveItem.Text = "&Save on motion";
            this.detectorSaveItem.Click += new System.EventHandler(this.detectorSaveItem_Click);
            // 
            // detectorSaveSnapshot
            // 
            this.detectorSaveSnapshot.Index = 2;
            this.detectorSaveSnapshot.Text = "S&napshot on motion";
            this.detectorSaveSnapshot.Click += new System.EventHandler(this.detectorSaveSnapshot_Click);
            // 
            // menuTools
            // 
            this.menuTools.Index = 3;
            this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuCameraController,
            this.menuSaveFeed,
            this.menuDrawTimestamp,
            this.menuWriteDebugInfo});
            this.menuTools.Text = "&Tools";
            // 
            // menuCameraController
            // 
            this.menuCameraController.Index = 0;
            this.menuCameraController.Shortcut = System.Windows.Forms.Shortcut.F9;
            this.menuCameraController.Text = "&Camera controller";
            this.menuCameraController.Click += new System.EventHandler(this.menuCameraController_Click);
            // 
            // menuSaveFeed
            // 
            this.menuSaveFeed.Index = 1;
            this.menuSaveFeed.Shortcut = System.Windows.Forms.Shortcut.F10;
            this.menuSaveFeed.Text = "&Save feed to file";
            this.menuSaveFeed.Click += new System.EventHandler(this.menuSaveFeed_Click);
            // 
            // menuDrawTimestamp
            // 
            this.menuDrawTimestamp.Index = 2;
            this.menuDrawTimestamp.Shortcut = System.Windows.Forms.Shortcut.F11;
            this.menuDrawTimestamp.Text = "&Draw timestamp";
            this.menuDrawTimestamp.Click += new System.EventHandler(this.menuDrawTimestamp_Click);
            // 
            // menuWriteDebugInfo
            // 
            this.menuWriteDebugInfo.Index = 3;
            this.menuWriteDebugInfo.Shortcut = System.Windows.Forms.Shortcut.F12;
            this.menuWriteDebugInfo.Text = "&Write debug info";
            this.menuWriteDebugInfo.Click += new System.EventHandler(this.menuWriteDebugInfo_Click);
            // 
            // menuView
            // 
            this.menuView.Index = 4;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuOpenSaveFolder,
            this.menuSnapshotFolder,
            this.menuDebugFolder});
            this.menuView.Text = "&View";
            // 
            // menuOpenSaveFolder
            // 
            this.menuOpenSaveFolder.Index = 0;
            this.menuOpenSaveFolder.Text = "Open &Save Folder";
            this.menuOpenSaveFolder.Click += new System.EventHandler(this.menuOpenSaveFolder_Click);
            // 
            // menuSnapshotFolder
            // 
            this.menuSnapshotFolder.Index = 1;
            this.menuSnapshotFolder.Text = "Open S&napshot Folder";
            this.menuSnapshotFolder.Click += new System.EventHandler(this.menuSnapshotFolder_Click);
            // 
            // menuDebugFolder
            // 
            this.menuDebugFolder.Index = 2;
            this.menuDebugFolder.Text = "Open &Debug Folder";
            this.menuDebugFolder.Click += new System.EventHandler(this.menuDebugFolder_Click);
            // 
            // ofd
            // 
            this.ofd.Filter = "AVI files (*.avi)|*.avi";
            this.ofd.Title = "Open movie";
            // 
            // timerStats
            // 
            this.timerStats.Interval = 1000;
            this.timerStats.SynchronizingObject = this;
            this.timerStats.Elapsed += new System.Timers.ElapsedEventHandler(this.timerStats_Elapsed);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 506);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.fpsPanel,
            this.infoPanel});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(666, 22);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 1;
            // 
            // fpsPanel
            // 
            this.fpsPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.fpsPanel.Name = "fpsPanel";
            this.fpsPanel.Width = 333;
            // 
            // infoPanel
            // 
            this.infoPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Width = 333;
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this.cameraWindow);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(666, 506);
            this.panel.TabIndex = 2;
            // 
            // cameraWindow
            // 
            this.cameraWindow.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.cameraWindow.Camera = null;
            this.cameraWindow.Location = new System.Drawing.Point(10, 10);
            this.cameraWindow.Name = "cameraWindow";
            this.cameraWindow.Size = new System.Drawing.Size(642, 482);
            this.cameraWindow.TabIndex = 1;
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.trayMenu;
            this.trayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("trayIcon.Icon")));
            this.trayIcon.Text = "javaCam Viewer";
            this.trayIcon.Visible = true;
            this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseDoubleClick);
            // 
            // trayMenu
            // 
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Size = new System.Drawing.Size(112, 54);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(108, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // timerDisplay
            // 
            this.timerDisplay.SynchronizingObject = this;
            this.timerDisplay.Elapsed += new System.Timers.ElapsedEventHandler(this.timerDisplay_Elapsed);
            // 
            // menuDetection
            // 
            this.menuDetection.Index = 2;
            this.menuDetection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEnableFaceDetection,
            this.menuAlertOnDetection});
            this.menuDetection.Text = "&Detection";
            // 
            // menuEnableFaceDetection
            // 
            this.menuEnableFaceDetection.Index = 0;
            this.menuEnableFaceDetection.Text = "&Enable face detection";
            this.menuEnableFaceDetection.Click += new System.EventHandler(this.menuEnableFaceDetection_Click);
            // 
            // menuAlertOnDetection
            // 
            this.menuAlertOnDetection.Index = 1;
            this.menuAlertOnDetection.Text = "&Alert on detection";
            this.menuAlertOnDetection.Click += new System.EventHandler(this.menuAlertOnDetection_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(666, 528);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.statusBar);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "javaCam Viewer";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.timerStats)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoPanel)).EndInit();
            this.panel.ResumeLayout(false);
            this.trayMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timerDisplay)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new MainForm(args));
        }

        /// <summary>
        /// Load the optional Xml settigns file
        /// </summary>
        /// <remarks>
        /// javaCam Viewer will work by itself, whereby it will utilize default settings where options are
        /// not configured. It attempts to load the config.xml file from the startup directory, which 
        /// you may also specify within the command line.
        /// </remarks>
        /// <returns>True if configuration options were read from the XML configuration file, or False if the XML configuration file was not found.</returns>
        private bool loadXmlSettings(string xmlFile)
        {
            // Any failure, such as a malformed file, a missing root element or a value
            // Boolean.Parse rejects like "yes", lands in the catch and returns false; settings
            // applied before the failing element stay in effect and later ones are skipped.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With a null resolver XmlDocument does not fetch external DTDs or entities while
                // loading.
                xmlDoc.XmlResolver = null;
                XmlNode xmlNode = null;

                // A missing file is not an error; the field defaults stay as they are.
                if (!File.Exists(xmlFile))
                    return false;

                xmlDoc.Load(xmlFile);

                // If the root element is absent, xmlNode is null and the next access throws into
                // the catch.
                xmlNode = xmlDoc.SelectSingleNode(XML_SETTINGS_PATH);

                if (xmlNode.SelectSingleNode("source_url") != null)
                {
                    // The configured source opens only when no source came from the command line.
                    if (sourceUrl == null && sourceType == null && this.cameraWindow.Camera == null)
                    {
                        string saveSourceUrl = xmlNode.SelectSingleNode("source_url").InnerText;
                        if (saveSourceUrl != "" && xmlNode.SelectSingleNode("source_type") != null)
                        {
                            string saveSourceType = xmlNode.SelectSingleNode("source_type").InnerText;
                            // Both short and long spellings are accepted; any other type opens
                            // nothing, though source_name below is still applied.
                            if (saveSourceType == "jpg" || saveSourceType == "jpeg")
                            {
                                VideoSource.JPEGStream saveSource = new VideoSource.JPEGStream();
                                saveSource.VideoSource = saveSourceUrl;
                                this.OpenVideoSource(saveSource);
                            }
                            else if (saveSourceType == "mjpg" || saveSourceType == "mjpeg")
                            {
                                VideoSource.MJPEGStream saveSource = new VideoSource.MJPEGStream();
                                saveSource.VideoSource = saveSourceUrl;
                                this.OpenVideoSource(saveSource);
                            }
                        }

                        if (xmlNode.SelectSingleNode("source_name") != null)
                        {
                            string saveSourceName = xmlNode.SelectSingleNode("source_name").InnerText;
                            if (saveSourceName != "")
                            {
                                // NotifyIcon.Text rejects text longer than 63 characters, so
                                // the tray gets at most that much of the title.
                                this.Text = this.Text + " :: " + saveSourceName;
                                this.trayIcon.Text = this.Text.Length > 63 ? this.Text.Substring(0, 63) : this.Text;
                            }
                        }
                    }
                }

                // An empty element keeps the default; otherwise a missing trailing backslash is
                // added, so C:\cam becomes C:\cam\ and file names can be appended directly.
                if (xmlNode.SelectSingleNode("save_path") != null)
                {
                    if (xmlNode.SelectSingleNode("save_path").InnerText != "")
                    {
                        this.savePath = xmlNode.SelectSingleNode("save_path").InnerText;
                        if (!this.savePath.EndsWith("\\"))
                            this.savePath += "\\";
                    }
                }

                if (xmlNode.SelectSingleNode("snapshot_path") != null)
                {
                    if (xmlNode.SelectSingleNode("snapshot_path").InnerText != "")
                    {
                        this.snapshotPath = xmlNode.SelectSingleNode("snapshot_path").InnerText;
                        if (!this.snapshotPath.EndsWith("\\"))
                            this.snapshotPath += "\\";
                    }
                }

                if (xmlNode.SelectSingleNode("debug_path") != null)
                {
                    if (xmlNode.SelectSingleNode("debug_path").InnerText != "")
                    {
                        this.debugPath = xmlNode.SelectSingleNode("debug_path").InnerText;
                        if (!this.debugPath.EndsWith("\\"))
                            this.debugPath += "\\";
                    }
                }

                if (xmlNode.SelectSingleNode("save_prefix") != null)
                {
                    if (xmlNode.SelectSingleNode("save_prefix").InnerText != "")
                        this.savePrefix = xmlNode.SelectSingleNode("save_prefix").InnerText;
                }

                // Only a false value changes anything, since the menu starts checked: it unchecks
                // the item and turns off motion level calculation on the shared detector.
                if (xmlNode.SelectSingleNode("motion_alarm") != null)
                {
                    if (xmlNode.SelectSingleNode("motion_alarm").InnerText != "")
                    {
                        bool motion_alarm = Boolean.Parse(xmlNode.SelectSingleNode("motion_alarm").InnerText);
                        if (motion_alarm == false)
                        {
                            this.motionAlarmItem.Checked = false;
                            if (this.detector != null)
                                this.detector.MotionLevelCalculation = false;
                        }
                    }
                }

                if (xmlNode.SelectSingleNode("save_on_motion") != null)
                {
                    if (xmlNode.SelectSingleNode("save_on_motion").InnerText != "")
                    {
                        // The field takes the parsed value, while the menu check is set only for
                        // true, matching its unchecked start.
                        this.saveOnMotion = Boolean.Parse(xmlNode.SelectSingleNode("save_on_motion").InnerText);
                        if (this.saveOnMotion == true)
                            this.detectorSaveItem.Checked = true;
                    }
                }

                if (xmlNode.SelectSingleNode("snapshot_on_motion") != null)
                {
                    if (xmlNode.SelectSingleNode("snapshot_on_motion").InnerText != "")
                    {
                        this.snapshotOnMotion = Boolean.Parse(xmlNode.SelectSingleNode("snapshot_on_motion").InnerText);
                        if (this.snapshotOnMotion == true)
                            this.detectorSaveSnapshot.Checked = true;
                    }
                }

                if (xmlNode.SelectSingleNode("save_prefix") != null)
                {
                    if (xmlNode.SelectSingleNode("save_prefix").InnerText != "")
                        this.savePrefix = xmlNode.SelectSingleNode("save_prefix").InnerText;
                }

                if (xmlNode.SelectSingleNode("save_format") != null)
                {
                    if (xmlNode.SelectSingleNode("save_format").InnerText != "")
                        this.saveFormat = xmlNode.SelectSingleNode("save_format").InnerText;
                }

                if (xmlNode.SelectSingleNode("snapshot_format") != null)
                {
                    if (xmlNode.SelectSingleNode("snapshot_format").InnerText != "")
                        this.snapshotFormat = xmlNode.SelectSingleNode("snapshot_format").InnerText;
                }

                if (xmlNode.SelectSingleNode("date_format") != null)
                {
                    if (xmlNode.SelectSingleNode("date_format").InnerText != "")
                        this.dateFormat = xmlNode.SelectSingleNode("date_format").InnerText;
                }

                if (xmlNode.SelectSingleNode("debug_format") != null)
                {
                    if (xmlNode.SelectSingleNode("debug_format").InnerText != "")
                        this.debugFormat = xmlNode.SelectSingleNode("debug_format").InnerText;
                }

                if (xmlNode.SelectSingleNode("draw_timestamp") != null)
                {
                    if (xmlNode.SelectSingleNode("draw_timestamp").InnerText != "")
                    {
                        // Also applied to the running Camera, because OpenVideoSource copies this
                        // setting only when a camera is created, and a source may already be open
                        // from the command line.
                        this.menuDrawTimestamp.Checked = Boolean.Parse(xmlNode.SelectSingleNode("draw_timestamp").InnerText);

                        Camera myCamera = this.cameraWindow.Camera;
                        if (myCamera != null)
                            myCamera.DrawTimestamp = this.menuDrawTimestamp.Checked;
                    }
                }

                if (xmlNode.SelectSingleNode("timestamp_format") != null)
                {
                    if (xmlNode.SelectSingleNode("timestamp_format").InnerText != "")
                    {
                        // Same as draw_timestamp: a camera opened from the command line gets the
                        // new format at once.
                        this.timestampFormat = xmlNode.SelectSingleNode("timestamp_format").InnerText;

                        Camera myCamera = this.cameraWindow.Camera;
                        if (myCamera != null)
                            myCamera.TimestampFormat = this.timestampFormat;
                    }
                }

                if (xmlNode.SelectSingleNode("aviwriter_codec") != null)
                    if (xmlNode.SelectSingleNode("aviwriter_codec").InnerText != "")
                        aviWriterCodec = xmlNode.SelectSingleNode("aviwriter_codec").InnerText;

                if (xmlNode.SelectSingleNode("ptz_flip") != null)
                    if (xmlNode.SelectSingleNode("ptz_flip").InnerText != "")
                        ptzFlip = bool.Parse(xmlNode.SelectSingleNode("ptz_flip").InnerText);

                if (xmlNode.SelectSingleNode("ptz_mirror") != null)
                    if (xmlNode.SelectSingleNode("ptz_mirror").InnerText != "")
                        ptzMirror = bool.Parse(xmlNode.SelectSingleNode("ptz_mirror").InnerText);

                if (xmlNode.SelectSingleNode("ptz_override") != null)
                    if (xmlNode.SelectSingleNode("ptz_override").InnerText != "")
                        ptzOverride = bool.Parse(xmlNode.SelectSingleNode("ptz_override").InnerText);

                if (xmlNode.SelectSingleNode("detection_enable") != null)
                {
                    if (xmlNode.SelectSingleNode("detection_enable").InnerText != "")
                    {
                        // The reverse of motion_alarm: only true changes state, enabling face
                        // detection on the shared detector.
                        bool detectionEnable = bool.Parse(xmlNode.SelectSingleNode("detection_enable").InnerText);
                        if (detectionEnable == true)
                        {
                            this.menuEnableFaceDetection.Checked = true;
                            if (this.detector != null)
                                this.detector.EnableFaceDetection = true;
                        }
                    }
                }

                if (xmlNode.SelectSingleNode("detection_alert_enable") != null)
                {
                    if (xmlNode.SelectSingleNode("detection_alert_enable").InnerText != "")
                    {
                        bool detectionAlertEnable = bool.Parse(xmlNode.SelectSingleNode("detection_alert_enable").InnerText);
                        if (detectionAlertEnable == true)
                            this.menuAlertOnDetection.Checked = true;
                    }
                }

                // Read only; saveXmlSettings never writes this element, so the value in the file
                // survives later saves.
                if (xmlNode.SelectSingleNode("detection_alert_url") != null)
                {
                    if (xmlNode.SelectSingleNode("detection_alert_url").InnerText != "")
                        this.detectionAlertURL = xmlNode.SelectSingleNode("detection_alert_url").InnerText;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Save the Xml settigns file
        /// </summary>
        /// <remarks>
        /// Writes the current application settings to the configuration file, optionally including the source URL.
        /// </remarks>
        /// <returns>Success of failure</returns>
        private bool saveXmlSettings(string xmlFile, bool includeSource)
        {
            // Any I/O or XML error returns false; MainForm_FormClosing ignores the result, while
            // menuSaveSource_Click reports it to the user.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlNode xmlNode = null;

                // A missing file is first created from the config_default resource so that the
                // root element exists before children are added under it.
                if (!File.Exists(xmlFile))
                    File.WriteAllText(xmlFile, MainMod.getResourceString("config_default"));

                xmlDoc.Load(xmlFile);

                xmlNode = xmlDoc.SelectSingleNode(XML_SETTINGS_PATH);


                // Source fields are written only on request and only for a URL source; the save at
                // exit passes false, so a stored source is never replaced by the session's one.
                if (includeSource && sourceUrl != null && sourceType != null)
                {
                    
                    if (xmlNode.SelectSingleNode("source_url") == null) // no node! create it..
                    {
                        XmlElement xmlElement = xmlDoc.CreateElement("source_url");
                        xmlNode.AppendChild(xmlElement);
                    }
                    xmlNode.SelectSingleNode("source_url").InnerText = sourceUrl;

                    if (xmlNode.SelectSingleNode("source_type") == null) // no node! create it..
                    {
                        XmlElement xmlElement = xmlDoc.CreateElement("source_type");
                        xmlNode.AppendChild(xmlElement);
                    }
                    xmlNode.SelectSingleNode("source_type").InnerText = sourceType;
                }

                // Every setting follows the same pattern of creating the child if absent and then
                // overwriting its text; booleans are written as True or False by ToString, which
                // Boolean.Parse in loadXmlSettings reads back.
                if (xmlNode.SelectSingleNode("save_path") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("save_path");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("save_path").InnerText = this.savePath;

                if (xmlNode.SelectSingleNode("snapshot_path") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("snapshot_path");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("snapshot_path").InnerText = this.snapshotPath;

                if (xmlNode.SelectSingleNode("debug_path") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("debug_path");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("debug_path").InnerText = this.debugPath;

                if (xmlNode.SelectSingleNode("save_prefix") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("save_prefix");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("save_prefix").InnerText = this.savePrefix;

                if (xmlNode.SelectSingleNode("motion_alarm") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("motion_alarm");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("motion_alarm").InnerText = this.motionAlarmItem.Checked.ToString();

                if (xmlNode.SelectSingleNode("save_on_motion") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("save_on_motion");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("save_on_motion").InnerText = this.saveOnMotion.ToString();

                if (xmlNode.SelectSingleNode("snapshot_on_motion") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("snapshot_on_motion");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("snapshot_on_motion").InnerText = this.snapshotOnMotion.ToString();

                if (xmlNode.SelectSingleNode("save_format") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("save_format");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("save_format").InnerText = this.saveFormat;

                if (xmlNode.SelectSingleNode("snapshot_format") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("snapshot_format");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("snapshot_format").InnerText = this.snapshotFormat;

                if (xmlNode.SelectSingleNode("date_format") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("date_format");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("date_format").InnerText = this.dateFormat;

                if (xmlNode.SelectSingleNode("debug_format") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("debug_format");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("debug_format").InnerText = this.debugFormat;

                if (xmlNode.SelectSingleNode("draw_timestamp") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("draw_timestamp");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("draw_timestamp").InnerText = this.menuDrawTimestamp.Checked.ToString();

                if (xmlNode.SelectSingleNode("timestamp_format") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("timestamp_format");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("timestamp_format").InnerText = this.timestampFormat;


                if (xmlNode.SelectSingleNode("aviwriter_codec") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("aviwriter_codec");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("aviwriter_codec").InnerText = this.aviWriterCodec;

                if (xmlNode.SelectSingleNode("ptz_flip") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("ptz_flip");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("ptz_flip").InnerText = this.ptzFlip.ToString();

                if (xmlNode.SelectSingleNode("ptz_mirror") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("ptz_mirror");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("ptz_mirror").InnerText = this.ptzMirror.ToString();

                if (xmlNode.SelectSingleNode("ptz_override") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("ptz_override");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("ptz_override").InnerText = this.ptzOverride.ToString();

                if (xmlNode.SelectSingleNode("detection_enable") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("detection_enable");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("detection_enable").InnerText = this.menuEnableFaceDetection.Checked.ToString();

                if (xmlNode.SelectSingleNode("detection_alert_enable") == null) // no node! create it..
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("detection_alert_enable");
                    xmlNode.AppendChild(xmlElement);
                }
                xmlNode.SelectSingleNode("detection_alert_enable").InnerText = this.menuAlertOnDetection.Checked.ToString();

                // The whole document is rewritten, keeping elements this method does not touch,
                // such as source_name and detection_alert_url.
                xmlDoc.Save(xmlFile);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the file-name timestamp from dateFormat; each part is formatted with "#00", so an
        /// hour of 9 becomes "09" while a four-digit year is unchanged.
        /// </summary>
        private string getDateString()
        {
            DateTime t = DateTime.Now;
            return string.Format(this.dateFormat, t.Year.ToString("#00"), t.Month.ToString("#00"), t.Day.ToString("#00"), t.Hour.ToString("#00"), t.Minute.ToString("#00"), t.Second.ToString("#00"));
        }

        /// <summary>
        /// A user close without allowClose is cancelled and the windows are hidden to the tray; any
        /// other close, such as the Exit items or a system shutdown, saves settings, stops the feed
        /// and closes the debug log.
        /// </summary>
        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!this.allowClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                if (this.ctrlForm != null)
                    this.ctrlForm.Hide();
                this.cameraWindow.Hide();
                this.Hide();
            }
            else
            {
                // Saved without the source so that a source stored through Save Source URL is left
                // as it was.
                this.saveXmlSettings(this.xmlSettingsFile, false);
                // CloseFile runs first, so the camera has stopped before the log file is closed.
                this.CloseFile();
                // Writes out the debug lines still buffered.
                if (this.debugWriter != null)
                    this.debugWriter.Close();
            }
        }

        /// <summary>
        /// Minimizing sends the app to the tray: the form, the camera window and any controller
        /// window are hidden and only the tray icon remains.
        /// </summary>
        private void MainForm_Resize(object sender, System.EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                if (this.ctrlForm != null)
                    this.ctrlForm.Hide();
                this.cameraWindow.Hide();
                this.Hide();
            }
        }

        private void MainForm_Shown(object sender, System.EventArgs e)
        {
            // Hides at once when the window starts minimized, matching what MainForm_Resize does
            // later.
            if (this.WindowState == FormWindowState.Minimized)
            {
                // this is done here because of reasons..
                this.cameraWindow.Hide();
                this.Hide();
            }

            // PARSE COMMAND LINE ARGUMENTS
            // these optional parameters override those within the configuration file
            for (int i = 0; i < appArgs.Length; i++)
            {
                // /config only works if it comes before any source switch, because opening the
                // first source breaks the loop; for example "/file a.avi /config x.xml" keeps
                // config.xml. A switch given as the last argument has no value and is ignored.
                if (appArgs[i] == CONFIG_CMDLINEARG)                                                                                              // Specify Configuration XML file
                {
                    if (i < appArgs.Length - 1)
                        xmlSettingsFile = appArgs[i + 1];
                }
                else if (appArgs[i] == FILE_CMDLINEARG)                                                                                         // Load a Video File on startup
                {
                    if (i < appArgs.Length - 1)
                    {
                        VideoSource.VideoFileSource source = new VideoSource.VideoFileSource();
                        source.VideoSource = appArgs[i + 1];
                        this.OpenVideoSource(source);
                        // Only the first source switch that has a value is opened.
                        break;
                    }
                }
                else if (appArgs[i] == JPEGURL_CMDLINEARG)                                                                                       // Load a JPEG URL source on startup
                {
                    if (i < appArgs.Length - 1)
                    {
                        VideoSource.JPEGStream source = new VideoSource.JPEGStream();
                        source.VideoSource = appArgs[i + 1];
                        this.OpenVideoSource(source);
                        break;
                    }
                }
                else if (appArgs[i] == MJPEGURL_CMDLINEARG)                                                                                     // Load a MJPEG URL source on startup
                {
                    if (i < appArgs.Length - 1)
                    {
                        VideoSource.MJPEGStream source = new VideoSource.MJPEGStream();
                        source.VideoSource = appArgs[i + 1];
                        this.OpenVideoSource(source);
                        break;
                    }
                }
            }

            // parse use preset (option needs to be after any source declaration)
            for (int i = 0; i < appArgs.Length; i++)
            {
                // This pass runs after the source loop whatever the argument order;
                // camera_useCameraPreset needs sourceUrl, which at this point only a JPEG or MJPEG
                // source from the command line can have set, because the configured source opens
                // later in loadXmlSettings.
                if (appArgs[i] == USEPRESET_CMDLINEARG)
                {
                    if (i < appArgs.Length - 1)
                    {
                        int presetID = 0;
                        // Non-numeric or non-positive values are ignored; the preset number is
                        // passed as the sender object, which camera_useCameraPreset unboxes.
                        if (int.TryParse(appArgs[i + 1], out presetID) && presetID > 0)
                            this.camera_useCameraPreset(presetID, null);
                    }
                }
            }

            // attempt to read config XML file..
            loadXmlSettings(this.xmlSettingsFile);

        }

        private void exitFileItem_Click(object sender, System.EventArgs e)
        {
            // Setting allowClose first sends MainForm_FormClosing down the real shutdown path.
            this.allowClose = true;
            this.Close();
        }

        private void openFileItem_Click(object sender, System.EventArgs e)
        {
            if (this.ofd.ShowDialog() == DialogResult.OK)
            {
                VideoSource.VideoFileSource source = new VideoSource.VideoFileSource();
                source.VideoSource = this.ofd.FileName;
                this.OpenVideoSource(source);
            }
        }

        private void openURLFileItem_Click(object sender, System.EventArgs e)
        {
            URLForm form = new URLForm();
            form.Description = "Enter URL of an updating JPEG from a web camera:";
            form.URLs = new string[] { "http://127.0.0.1/snapshot.cgi?user=admin&pwd=&resolution=32" };
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                VideoSource.JPEGStream source = new VideoSource.JPEGStream();
                source.VideoSource = form.URL;
                this.OpenVideoSource(source);
            }
        }

        private void openMJPEGFileItem_Click(object sender, System.EventArgs e)
        {
            URLForm form = new URLForm();
            form.Description = "Enter URL of an MJPEG video stream:";
            form.URLs = new string[] { "http://127.0.0.1/videostream.cgi?user=admin&pwd=&resolution=32" };
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                VideoSource.MJPEGStream source = new VideoSource.MJPEGStream();
                source.VideoSource = form.URL;
                this.OpenVideoSource(source);
            }
        }

        /// <summary>
        /// Replaces any running feed with source: stops the old one through CloseFile, sets up the
        /// shared detector, builds and starts a Camera, hands it to cameraWindow, and records the
        /// URL and type used by Save Source URL and the camera controller.
        /// </summary>
        private void OpenVideoSource(VideoSource.IVideoSource source)
        {
            // set busy cursor
            this.Cursor = Cursors.WaitCursor;

            // close previous feed if any
            this.CloseFile();

			// setup detector
			if (this.detector != null)
			{
                // Configured per source from the current menus because CloseFile reset the
                // detector.
                this.detector.MotionLevelCalculation = this.motionAlarmItem.Checked;
				this.detector.DebugWriter = this.debugWriter;
                // Removing before adding keeps exactly one subscription on the reused detector
                // however many sources are opened; without it every reopen would add another alert
                // per detection.
                this.detector.AlertFaceDetected -= new EventHandler(this.camera_alertFaceDetected);
                this.detector.AlertFaceDetected += new EventHandler(this.camera_alertFaceDetected);
			}

            // create camera
            Camera camera = new Camera(source, this.detector);
            // Menu state is copied into each new camera; later changes reach it through
            // menuDrawTimestamp_Click.
            camera.DrawTimestamp = this.menuDrawTimestamp.Checked;
            camera.TimestampFormat = this.timestampFormat;

			// start camera
            camera.Start();

            // attach camera to the CameraWindow
            this.cameraWindow.Camera = camera;

			// Get initial frame rate
			this.statIndex = 0;
			// Resetting position and fill count restarts the fps average; stale slot values are
			// never read, because the average covers only the statReady slots written since.
			this.statReady = 0;

            // register handler
            camera.NewFrame += new EventHandler(this.camera_NewFrame);
            // These two handlers drive all motion recording and read cameraWindow.Camera, assigned
            // just above.
            camera.Alarm += new EventHandler(this.camera_Alarm);

            // enable timer
			this.timerStats.Start();

            // Exact type comparison, so a class derived from either stream type falls to the else
            // branch and clears the URL.
            if (source.GetType() == typeof(VideoSource.JPEGStream))
            {
                this.sourceUrl = source.VideoSource;
                this.sourceType = "jpeg";
            }
            else if (source.GetType() == typeof(VideoSource.MJPEGStream))
            {
                this.sourceUrl = source.VideoSource;
                this.sourceType = "mjpeg";
            }
            else
            {
                this.sourceUrl = null;
                this.sourceType = null;
            }

            // restore cursor
            this.Cursor = Cursors.Default;
        }

        private void menuSaveSource_Click(object sender, System.EventArgs e)
        {

            // Only JPEG and MJPEG sources have a URL to store; the rest of the settings are
            // written in the same save.
            if (this.sourceUrl != null && this.sourceType != null)
            {
                // default config file
                if (saveXmlSettings(xmlSettingsFile, true))
                    MessageBox.Show("Source URL saved to config file.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show("Problem saving config file.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show("No source URL to save.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Tears the current feed down in order: detach the camera from the window, signal it and
        /// wait for it to stop, reset the detector, close the writer, close the controller window
        /// and clear the motion countdowns. Errors while stopping the camera are swallowed and the
        /// remaining steps still run.
        /// </summary>
        private void CloseFile()
        {
            // close current file
            try
            {
                Camera camera = this.cameraWindow.Camera;
                if (camera != null)
                {
                    this.cameraWindow.Camera = null;

                    // wait for camera completion
                    camera.SignalToStop();
                    camera.WaitForStop();

					if (this.detector != null)
					{
						this.detector.DebugWriter = null;
						this.detector.Reset();
					}
				}
            }
            catch (Exception) { }

            // Closing the writer ends any recording, and the Save feed menu check is cleared.
            if (this.writer != null)
            {
                this.CloseWriter();
                if (this.menuSaveFeed.Checked)
                    this.menuSaveFeed.Checked = false;
            }

            // The controller window was built for the old source URL, so it is closed and nulled;
            // menuCameraController_Click will build a new one.
            if (this.menuCameraController.Checked)
            {
                if (this.ctrlForm != null)
                {
                    if (!this.ctrlForm.IsDisposed)
                    {
                        this.ctrlForm.Close();
                        this.ctrlForm = null;
                        this.menuCameraController.Checked = false;
                    }
                }
            }

            // Clearing both countdowns keeps a pending pre-buffer or post-motion run from carrying
            // over to the next source.
            this.intervalsToSave = 0;
            this.intervalsToSaveStart = 0;
        }

        /// <summary>
        /// Disposes the writer inside its own lock, so a frame being added in camera_NewFrame
        /// finishes first; the field is nulled inside the lock and any dispose error is swallowed.
        /// </summary>
        private void CloseWriter()
        {
            try
            {
                lock (this.writer)
                {
                    this.writer.Dispose();
                    this.writer = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread once a second because SynchronizingObject is the form; besides the
        /// status bar it is the clock for post-motion recording.
        /// </summary>
        private void timerStats_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Calculate current framerate every 1000ms
            Camera camera = this.cameraWindow.Camera;
            if (camera != null)
            {

                // Example: samples 10, 12 and 14 on the first three ticks give statReady 3 and 36
                // / 3 = 12.00 fps; from the fifteenth tick on the divisor stays 15 and each tick
                // overwrites the oldest slot.
                this.statCount[this.statIndex] = camera.FramesReceived;
                if (++statIndex >= statLength)
                    statIndex = 0;
                if (statReady < statLength)
                    statReady++;

                float fps = 0;

                for (int i = 0; i < statReady; i++)
                    fps += statCount[i];

                fps /= statReady;
                // Clears the slot the next tick writes; the average has already been taken.
                statCount[statIndex] = 0;
                this.fpsPanel.Text = fps.ToString("F2") + " fps";

                this.infoPanel.Text = MainMod.formatBytes(camera.BytesReceived) + "ps";

                // The saved-frame count is read under the writer lock so it is not read while
                // CloseWriter disposes the writer.
                if (writer != null)
                {
                    lock (writer)
                        this.infoPanel.Text += " / " + writer.CurrentPosition.ToString() + " frame(s) saved";
                }

                // With intervalsToSave at 5 and no further alarm, the fifth tick brings it to 0
                // and the file is closed, about five seconds after the last alarm that set it.
                if (this.intervalsToSave > 0)
                {
                    this.intervalsToSave = this.intervalsToSave - 1;
                    if (this.intervalsToSave == 0)
                    {
                        if (this.writer != null)
                            this.CloseWriter();
                    }
                }

                // The next recorded frame in camera_NewFrame opens a fresh file under a new
                // timestamp.
                if (!this.saveFeed && this.writer != null && this.writer.CurrentPosition > maxSaveFrames)
                {
                    this.CloseWriter();
                }
            }
        }

        /// <summary>
        /// Arms or extends motion recording; with continuous saving on, alarms are ignored. With
        /// both counters at zero an alarm starts a new pre-motion capture, disposing the frames of
        /// any old buffer and allocating a fresh one. Otherwise an alarm sets the post-motion
        /// length, but only while recording is running or on the last buffering frame
        /// (intervalsToSaveStart == 1); alarms at other points of buffering change nothing.
        /// </summary>
        private void camera_Alarm(object sender, EventArgs e)
        {
            if (this.saveOnMotion == true && this.saveFeed == false)
            {
                if (this.intervalsToSave == 0 && this.intervalsToSaveStart == 0)
                {
                    this.intervalsToSaveStart = saveStartIntervals;

                    if (this.preSaveBuffer != null)
                    {
                        for (int i = 0; i < this.preSaveBuffer.Length; i++)
                        {
                            if (this.preSaveBuffer[i] != null)
                            {
                                this.preSaveBuffer[i].Dispose();
                                this.preSaveBuffer[i] = null;
                            }
                        }
                        this.preSaveBuffer = null;
                    }
                    this.preSaveBuffer = new Bitmap[saveStartIntervals];
                }
                else
                {
                    if (this.intervalsToSave > 0 || this.intervalsToSaveStart == 1)
                    {
                        // 5 * (1000.0 / 1000) = 5 ticks; a shorter timer interval would give
                        // proportionally more ticks for the same five seconds.
                        this.intervalsToSave = (int)(saveExtended * (1000.0 / this.timerStats.Interval));
                    }

                }
            }
        }

        /// <summary>
        /// Chooses per frame between writing and buffering: frames are written while saving
        /// continuously, or when motion recording is active and the pre-motion buffer is complete;
        /// otherwise, while intervalsToSaveStart is above zero, the frame is copied into
        /// preSaveBuffer. Any exception while writing drops that frame.
        /// </summary>
        private void camera_NewFrame(object sender, EventArgs e)
        {
            if (this.saveFeed || (this.intervalsToSaveStart == 0 && this.intervalsToSave > 0 && this.saveOnMotion == true))
            {
                // save the frame
                try
                {
                    string timestamp = null;
                    // open a new video writer if necessary
                    if (this.writer == null)
                    {
                        // The timestamp taken for a new video file is reused for the snapshot
                        // below, so both files share a name stem.
                        timestamp = this.getDateString();
                        string videoFile;
                        // A missing save folder throws into the outer catch, so the frame is
                        // skipped and the next frame tries again.
                        if (Directory.Exists(this.savePath))
                            videoFile = this.savePath + string.Format(this.saveFormat, this.savePrefix, timestamp);
                        else
                            throw new Exception("Save path not found.");

                        // If creating or opening fails, the partly built writer goes through
                        // CloseWriter and the field becomes null.
                        try
                        {
                            this.writer = new AVIWriter(this.aviWriterCodec);
                            this.writer.Open(videoFile, this.cameraWindow.Camera.Width, this.cameraWindow.Camera.Height);
                        }
                        catch
                        {
                            if (this.writer != null)
                                this.CloseWriter();
                        }
                    }

                    // save the current frame
                    lock (this.writer)
                    {
                        Camera camera = this.cameraWindow.Camera;

                        // The buffer is flushed into the file once, then set to null so later
                        // frames skip this block; a snapshot is taken only at that flush.
                        if (!this.saveFeed && this.preSaveBuffer != null && this.preSaveBuffer.Length > 0)
                        {
                            if (this.snapshotOnMotion)
                            {
                                if (timestamp == null)
                                    timestamp = this.getDateString();
                                string imageFile;
                                if (Directory.Exists(this.snapshotPath))
                                    imageFile = this.snapshotPath + string.Format(this.snapshotFormat, this.savePrefix, timestamp);
                                else
                                    throw new Exception("Snapshot path not found.");
                                // The buffer is filled from the last index down, so the last index
                                // holds the first frame captured after the alarm.
                                // Saved through a .NET stream, whose path MONO_IOMAP maps.
                                using (FileStream imageStream = new FileStream(imageFile, FileMode.Create))
                                    this.preSaveBuffer[this.preSaveBuffer.Length - 1].Save(imageStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }

                            // Walking from the last index down writes frames in capture order,
                            // oldest first, and each bitmap is disposed once written.
                            for (int i = this.preSaveBuffer.Length - 1; i >= 0; i--)
                            {
                                this.writer.AddFrame(this.preSaveBuffer[i]);
                                this.preSaveBuffer[i].Dispose();
                                this.preSaveBuffer[i] = null;
                            }
                            this.preSaveBuffer = null;
                        }

                        // Only the camera's frame needs its lock, and a failure releases it, so
                        // the camera window never waits for it forever.
                        camera.Lock();
                        try
                        {
                            this.writer.AddFrame(camera.LastFrame);
                        }
                        finally
                        {
                            camera.Unlock();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Buffering phase: each frame decrements the counter and stores a clone at the new
                // value, so five slots fill at indices 4, 3, 2, 1, 0. If the counter reaches zero
                // without an extending alarm, later frames are neither buffered nor written until
                // an alarm restarts buffering and discards these frames.
                if (this.intervalsToSaveStart > 0)
                {
                    this.intervalsToSaveStart = this.intervalsToSaveStart - 1;

                    try
                    {
                        Camera camera = this.cameraWindow.Camera;
                        camera.Lock();
                        try
                        {
                            // If the copy fails, the slot stays null while the counter has still
                            // moved on.
                            this.preSaveBuffer[this.intervalsToSaveStart] = (Bitmap)camera.LastFrame.Clone();
                        }
                        finally
                        {
                            camera.Unlock();
                        }
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Raised by the shared detector with the face count boxed in sender; two faces call
        /// detectionAlertURL followed by ?cnt=2. Nothing is sent while the URL is empty or Alert on
        /// detection is unchecked.
        /// </summary>
        private void camera_alertFaceDetected(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.detectionAlertURL) && this.menuAlertOnDetection.Checked)
            {
                int faceCount = (int)sender;
                string queryString = "?cnt=" + faceCount.ToString();
                MainMod.hitUrl(this.detectionAlertURL + queryString);
            }
        }

        private void camera_useCameraPreset(object sender, EventArgs e)
        {
            if (this.sourceUrl != null)
            {
                // The number is mapped as 30 + p + (p - 1), so presets 1, 2 and 3 become 31, 33
                // and 35, and is sent with the host and query string of the current source URL; a
                // file source or no source does nothing.
                int presetId = (int)sender;
                // day mode
                presetId = 30 + presetId + (presetId - 1);
                Uri sourceUri = new Uri(this.sourceUrl);
                MainMod.cameraDecoderControl(presetId, sourceUri.Host, sourceUri.Query);
            }
        }

        private void detectorSaveItem_Click(object sender, System.EventArgs e)
        {
            // The field and the menu check are kept equal; the field is what camera_Alarm and
            // camera_NewFrame read.
            this.saveOnMotion = !this.saveOnMotion;
            this.detectorSaveItem.Checked = this.saveOnMotion;
        }

        private void motionAlarmItem_Click(object sender, System.EventArgs e)
        {
            this.motionAlarmItem.Checked = !this.motionAlarmItem.Checked;
            if (this.detector != null)
            {
                this.detector.MotionLevelCalculation = this.motionAlarmItem.Checked;
                // Turning the alarm off also clears any alarm state held by cameraWindow.
                if (!this.motionAlarmItem.Checked) // reset alarm!
                    this.cameraWindow.ResetAlarm();
            }

        }

        /// <summary>
        /// Reacts to the primary button, taking swapped mouse buttons into account, and reuses the
        /// tray menu's Open handler.
        /// </summary>
        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left && !SystemInformation.MouseButtonsSwapped)
                | (e.Button == MouseButtons.Right && SystemInformation.MouseButtonsSwapped))
            {
                this.openToolStripMenuItem.PerformClick();
            }
        }

        /// <summary>
        /// Restores from the tray; cameraWindow was hidden on minimize, and timerDisplay shows it
        /// again after its interval rather than immediately.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.timerDisplay.Start();

            if (this.ctrlForm != null)
            {
                try
                {
                    // Errors from showing the controller window are ignored, and focus returns to
                    // the main form.
                    this.ctrlForm.Show(this);
                }
                catch { }
                this.Focus();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same path as the File menu Exit.
            this.allowClose = true;
            this.Close();
        }

        private void detectorSaveSnapshot_Click(object sender, EventArgs e)
        {
            this.snapshotOnMotion = !this.snapshotOnMotion;
            this.detectorSaveSnapshot.Checked = this.snapshotOnMotion;
        }

        /// <summary>
        /// Toggling either way closes the current file, so switching continuous saving on starts a
        /// new file at the next frame and switching it off ends the recording. Switching on also
        /// abandons any motion run in progress by clearing both counters and disposing buffered
        /// frames.
        /// </summary>
        private void menuSaveFeed_Click(object sender, EventArgs e)
        {
            this.saveFeed = !this.saveFeed;
            this.menuSaveFeed.Checked = this.saveFeed;
            if (this.writer != null)
                this.CloseWriter();
            if (this.saveFeed && this.cameraWindow.Camera != null)
            {
                this.intervalsToSave = 0;
                this.intervalsToSaveStart = 0;

                if (this.preSaveBuffer != null)
                {
                    for (int i = 0; i < this.preSaveBuffer.Length; i++)
                    {
                        if (this.preSaveBuffer[i] != null)
                        {
                            this.preSaveBuffer[i].Dispose();
                            this.preSaveBuffer[i] = null;
                        }
                    }
                    this.preSaveBuffer = null;
                }
            }
        }

        /// <summary>
        /// Any open log is closed first, after detaching it from the detector; when turned on, a
        /// new file named from debugFormat is opened for appending and given to the detector.
        /// Without a detector the menu stays checked but no file is opened.
        /// </summary>
        private void menuWriteDebugInfo_Click(object sender, EventArgs e)
        {
            this.menuWriteDebugInfo.Checked = !this.menuWriteDebugInfo.Checked;
            try
            {
                if (this.debugWriter != null)
                {
					if (this.detector != null)
						this.detector.DebugWriter = null;
					this.debugWriter.Close();
					this.debugWriter = null;
                }

				if (this.menuWriteDebugInfo.Checked && this.detector != null)
				{
					string debugFile;
					if (Directory.Exists(this.debugPath))
						debugFile = this.debugPath + string.Format(this.debugFormat, this.savePrefix, this.getDateString());
					else
						throw new Exception("Debug path not found.");
					this.debugWriter = new StreamWriter(debugFile, true);
					this.detector.DebugWriter = this.debugWriter;
				}

			}
            catch (Exception)
            {
                // The menu shows logging off when it could not be started.
                this.menuWriteDebugInfo.Checked = false;
            }
        }

        /// <summary>
        /// A new controller window is built only when none exists or the old one was disposed, so
        /// it picks up the sourceUrl current at that time; hiding keeps the existing window for the
        /// next show.
        /// </summary>
        private void menuCameraController_Click(object sender, EventArgs e)
        {
            if (!this.menuCameraController.Checked) // show camera controller
            {
                this.menuCameraController.Checked = true;
                if (this.ctrlForm == null || (this.ctrlForm != null && this.ctrlForm.IsDisposed))
                    this.ctrlForm = new ControlForm(this.sourceUrl);

                this.ctrlForm.Show(this);
            }
            else // hide camera controller
            {
                this.menuCameraController.Checked = false;
                this.ctrlForm.Hide();
            }
        }

        /// <summary>
        /// Applied to the live camera at once and saved to draw_timestamp at exit.
        /// </summary>
        private void menuDrawTimestamp_Click(object sender, EventArgs e)
        {
            this.menuDrawTimestamp.Checked = !this.menuDrawTimestamp.Checked;

            Camera myCamera = this.cameraWindow.Camera;
            if (myCamera != null)
                myCamera.DrawTimestamp = this.menuDrawTimestamp.Checked;
        }

        /// <summary>
        /// Opens the configured folder through AppLauncher with the trailing backslash the path
        /// fields keep.
        /// </summary>
        private void menuOpenSaveFolder_Click(object sender, EventArgs e)
        {
            new AppLauncher(this.savePath, "", AppLauncher.SHOWWINDOW_STYLES.SW_SHOWNORMAL).runApp();
        }

        private void menuSnapshotFolder_Click(object sender, EventArgs e)
        {
            new AppLauncher(this.snapshotPath, "", AppLauncher.SHOWWINDOW_STYLES.SW_SHOWNORMAL).runApp();
        }

        private void menuDebugFolder_Click(object sender, EventArgs e)
        {
            new AppLauncher(this.debugPath, "", AppLauncher.SHOWWINDOW_STYLES.SW_SHOWNORMAL).runApp();
        }

        /// <summary>
        /// Stopping first makes this one-shot, so cameraWindow is shown once per restore from the
        /// tray.
        /// </summary>
        private void timerDisplay_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.timerDisplay.Stop();
            this.cameraWindow.Show();
        }

        /// <summary>
        /// Set straight on the shared detector, so it carries over to later sources without
        /// OpenVideoSource reapplying it.
        /// </summary>
        private void menuEnableFaceDetection_Click(object sender, EventArgs e)
        {
            this.menuEnableFaceDetection.Checked = !this.menuEnableFaceDetection.Checked;
            if (this.detector != null)
                this.detector.EnableFaceDetection = this.menuEnableFaceDetection.Checked;
        }

        /// <summary>
        /// Only the menu check is kept; camera_alertFaceDetected reads it on each detection.
        /// </summary>
        private void menuAlertOnDetection_Click(object sender, EventArgs e)
        {
            this.menuAlertOnDetection.Checked = !this.menuAlertOnDetection.Checked;
        }
    }
}
