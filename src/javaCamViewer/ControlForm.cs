/*
 * Lets the user steer and adjust a network camera from a small tool window beside the MainForm
 * that owns it. The constructor stores the camera address, ControlForm_Load places the window and
 * sets a status title, and ControlForm_Shown reads the camera's current parameters over HTTP. That
 * read fills the resolution, mode, brightness and contrast controls and may copy the camera's flip
 * setting into the owner's ptzFlip and ptzMirror. camConnected turns true only after the read
 * succeeds, and every handler checks it before sending anything. Picture settings go through
 * MainMod.cameraCameraControl; movement, zoom, patrol, switch and preset commands go through
 * MainMod.cameraDecoderControl, each with the host and query of the stored address.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace javaCamViewer
{
    public partial class ControlForm : Form
    {
        /// <summary>
        /// Format string for the parameter read: {0} takes sourceUri.Host and {1} takes
        /// sourceUri.Query, which already starts with '?' when present, so the source address's
        /// query is carried over as is. Host holds no port, so the read always goes to the default
        /// port of the http scheme written here.
        /// </summary>
        private const string getUrl = "http://{0}/get_camera_params.cgi{1}";
        /// <summary>
        /// Stop code sent when a diagonal or the center button is released; it shares value 1 with
        /// TILT_UP_STOP.
        /// </summary>
        private const int PTZ_STOP = 1;
        /// <summary>
        /// Straight-line moves come in start/stop pairs, each stop being its start plus one; the
        /// up, down, left and right release handlers pick the stop that matches the start their
        /// press chose.
        /// </summary>
        private const int TILT_UP = 0;
        private const int TILT_UP_STOP = 1;
        private const int TILT_DOWN = 2;
        private const int TILT_DOWN_STOP = 3;
        private const int PAN_LEFT = 4;
        private const int PAN_LEFT_STOP = 5;
        private const int PAN_RIGHT = 6;
        private const int PAN_RIGHT_STOP = 7;
        /// <summary>
        /// Diagonal starts; these have no paired stop code and are ended with PTZ_STOP instead.
        /// </summary>
        private const int PTZ_LEFT_UP = 90;
        private const int PTZ_RIGHT_UP = 91;
        private const int PTZ_LEFT_DOWN = 92;
        private const int PTZ_RIGHT_DOWN = 93;
        /// <summary>
        /// Sent on press of the center button; the patrol start and stop codes below are each sent
        /// once per click rather than on press and release.
        /// </summary>
        private const int PTZ_CENTER = 25;
        private const int PTZ_VPATROL = 26;
        private const int PTZ_VPATROL_STOP = 27;
        private const int PTZ_HPATROL = 28;
        private const int PTZ_HPATROL_STOP = 29;
        private const int PTZ_PELCO_D_HPATROL = 20;
        private const int PTZ_PELCO_D_HPATROL_STOP = 21;
        /// <summary>
        /// Sent by btnIO_On and btnIO_Off; nothing in this form reads the switch state back.
        /// </summary>
        private const int IO_ON = 94;
        private const int IO_OFF = 95;

        /// <summary>
        /// Parsed camera address, null when the form was built without one; its Host and Query go
        /// into every request and command.
        /// </summary>
        private System.Uri sourceUri;
        /// <summary>
        /// Turns true only at the end of a successful ControlForm_Shown and is never reset, so
        /// every handler does nothing while loading, after a failed read, or when there is no
        /// address.
        /// </summary>
        private bool camConnected = false;
             
        /// <summary>
        /// A null sourceUrl leaves sourceUri null, which makes the form show 'Not Connected' and
        /// never try to connect; a malformed string makes the Uri constructor throw back to the
        /// caller.
        /// </summary>
        public ControlForm(string sourceUrl)
        {
            InitializeComponent();
            if (sourceUrl != null)
            {
                sourceUri = new System.Uri(sourceUrl);                
            }
        }

        /// <summary>
        /// Only a close made by the user unchecks the owner's menuCameraController item; closes
        /// caused by the owner or by application exit leave the item as it is. Owner must be a
        /// MainForm or the cast throws.
        /// </summary>
        private void ControlForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                ((MainForm)this.Owner).menuCameraController.Checked = false;
            }
        }

        /// <summary>
        /// Needs Owner set before the form is shown, since it reads the owner's screen and bounds.
        /// </summary>
        private void ControlForm_Load(object sender, EventArgs e)
        {
            // The window first tries to sit just right of the owner, top-aligned with it. Example:
            // an owner at X=100 and 640 wide with a form 186 wide gives a trial rectangle from
            // X=740 to 926; if the working area ends at 800 it does not fit, so the form goes to
            // 740 - 186 = 554 and overlaps the owner's right edge.
            Rectangle screenRectangle = Screen.FromControl(this.Owner).WorkingArea;
            Point childLocation = this.Owner.Location;
            Rectangle childRectangle = new Rectangle(childLocation.X + this.Owner.Width, this.Owner.Location.Y, this.Width, this.Height);
            if (screenRectangle.Contains(childRectangle))
            {
                this.Location = new Point(this.Owner.Location.X + this.Owner.Width, this.Owner.Location.Y);
            }
            else
            {
                this.Location = new Point(this.Owner.Location.X + this.Owner.Width - this.Width, this.Owner.Location.Y);
            }
            if (sourceUri != null)
            {
                // The title works as a status line: 'Loading...' here, replaced in
                // ControlForm_Shown by 'Camera Control' on success or 'Error' on failure.
                this.Text = "Loading...";
            }
            else
            {
                this.Text = "Not Connected";
            }
        }

        /// <summary>
        /// Reads parameters after the window is visible so the 'Loading...' title can be seen, but
        /// the request is synchronous on the UI thread, so the form does not respond until the
        /// reply arrives or the request fails.
        /// </summary>
        private void ControlForm_Shown(object sender, EventArgs e)
        {
            if (sourceUri != null)
            {
                // Any failure in the request, in reading the reply, or in int.Parse of brightness
                // or contrast lands in the catch, leaves camConnected false and sets the title to
                // 'Error'; controls filled before the failure keep their values.
                try
                {
                    System.Net.WebRequest request = System.Net.WebRequest.Create(String.Format(getUrl, sourceUri.Host, sourceUri.Query));
                    // DefaultCredentials are the credentials of the current Windows security
                    // context.
                    request.Credentials = System.Net.CredentialCache.DefaultCredentials;

                    System.Net.WebResponse response = request.GetResponse();
                    System.IO.Stream dataStream = response.GetResponseStream();
                    System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                    string responseFromServer;
                    // Released even when the connection fails while the reply is read.
                    try
                    {
                        responseFromServer = reader.ReadToEnd();
                    }
                    finally
                    {
                        reader.Close();
                        response.Close();
                    }

                    System.Text.RegularExpressions.Match matchResult;
                    // Each key is found with a case-insensitive pattern that takes the first
                    // 'key=value;' occurrence and captures everything up to the next semicolon; a
                    // key missing from the reply leaves its control untouched.
                    if (System.Text.RegularExpressions.Regex.IsMatch(responseFromServer, @"resolution\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        matchResult = System.Text.RegularExpressions.Regex.Match(responseFromServer, @"resolution\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (matchResult.Groups.Count > 0)
                        {
                            // Raw '8' selects the first item (320*240) and '32' the second
                            // (640*480); any other value leaves the box without a selection.
                            // Setting SelectedIndex raises cboResolution_SelectedIndexChanged, but
                            // camConnected is still false here, so nothing is sent back to the
                            // camera.
                            if (matchResult.Groups[1].Value == "8")
                            {
                                cboResolution.SelectedIndex = 0;
                            }
                            else if (matchResult.Groups[1].Value == "32")
                            {
                                cboResolution.SelectedIndex = 1;
                            }
                        }
                    }

                    if (System.Text.RegularExpressions.Regex.IsMatch(responseFromServer, @"mode\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        matchResult = System.Text.RegularExpressions.Regex.Match(responseFromServer, @"mode\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (matchResult.Groups.Count > 0)
                        {
                            // Raw values 0, 1 and 2 map straight to the three items in order, the
                            // same index cboMode_SelectedIndexChanged later sends back; other
                            // values leave no selection.
                            if (matchResult.Groups[1].Value == "0")
                            {
                                cboMode.SelectedIndex = 0;
                            }
                            else if (matchResult.Groups[1].Value == "1")
                            {
                                cboMode.SelectedIndex = 1;
                            }
                            else if (matchResult.Groups[1].Value == "2")
                            {
                                cboMode.SelectedIndex = 2;
                            }
                        }
                    }

                    if (System.Text.RegularExpressions.Regex.IsMatch(responseFromServer, @"brightness\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        matchResult = System.Text.RegularExpressions.Regex.Match(responseFromServer, @"brightness\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (matchResult.Groups.Count > 0)
                        {
                            // Brightness is shown divided by 16 with integer division, so raw 96
                            // shows 6 and raw 100 also shows 6; the plus and minus handlers
                            // multiply by 16 again when sending.
                            txtBrightness.Text = (int.Parse(matchResult.Groups[1].Value) / 16).ToString();
                        }
                    }

                    if (System.Text.RegularExpressions.Regex.IsMatch(responseFromServer, @"contrast\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        matchResult = System.Text.RegularExpressions.Regex.Match(responseFromServer, @"contrast\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (matchResult.Groups.Count > 0)
                        {
                            // Contrast is shown without scaling; passing it through int.Parse
                            // drops leading zeros, and a non-number jumps to the catch.
                            txtContrast.Text = (int.Parse(matchResult.Groups[1].Value)).ToString();
                        }
                    }

                    if (System.Text.RegularExpressions.Regex.IsMatch(responseFromServer, @"flip\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        matchResult = System.Text.RegularExpressions.Regex.Match(responseFromServer, @"flip\=([^\;]*)\;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (matchResult.Groups.Count > 0)
                        {
                            // The flip value sets the owner's ptzFlip and ptzMirror: 0 clears
                            // both, 1 sets only flip, 2 sets only mirror, 3 sets both, and other
                            // values change nothing. While the owner's ptzOverride is true both
                            // flags stay as the owner has them. The direction handlers below read
                            // these two flags on every press.
                            if (matchResult.Groups[1].Value == "0")
                            {
                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzFlip = false;
                                }

                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzMirror = false;
                                }
                            }
                            else if (matchResult.Groups[1].Value == "1")
                            {
                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzFlip = true;
                                }

                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzMirror = false;
                                }
                            }
                            else if (matchResult.Groups[1].Value == "2")
                            {
                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzFlip = false;
                                }

                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzMirror = true;
                                }
                            }
                            else if (matchResult.Groups[1].Value == "3")
                            {
                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzFlip = true;
                                }

                                if (!((MainForm)this.Owner).ptzOverride)
                                {
                                    ((MainForm)this.Owner).ptzMirror = true;
                                }
                            }
                        }
                    }

                    // Set last, after every control is filled, so the SelectedIndexChanged events
                    // raised above sent nothing; from here on every handler talks to the camera.
                    camConnected = true;
                    this.Text = "Camera Control";
                }
                catch
                {
                    this.Text = "Error";
                }
            }
        }

        /// <summary>
        /// Sends parameter '0' with the same raw values ControlForm_Shown reads: index 0 sends '8'
        /// and index 1 sends '32'.
        /// </summary>
        private void cboResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (camConnected)
            {
                if (cboResolution.SelectedIndex == 0)
                {
                    MainMod.cameraCameraControl("0", "8", sourceUri.Host, sourceUri.Query);
                }
                else if (cboResolution.SelectedIndex == 1)
                {
                    MainMod.cameraCameraControl("0", "32", sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void cboMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (camConnected)
            {
                // Parameter '3' takes the combo index itself, so '50 HZ' sends 0, '60 HZ' sends 1
                // and 'Outdoor' sends 2.
                MainMod.cameraCameraControl("3", this.cboMode.SelectedIndex.ToString(), sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Lowers the shown step by one, never below 1, and sends step times 16 as parameter '1'.
        /// Example: shown 6 becomes 5 and 80 is sent; at 1 the click does nothing.
        /// </summary>
        private void btnBrightnessMinus_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                if (int.Parse(txtBrightness.Text) > 1)
                {
                    txtBrightness.Text = (int.Parse(txtBrightness.Text) - 1).ToString();
                    MainMod.cameraCameraControl("1", (int.Parse(txtBrightness.Text) * 16).ToString(), sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnBrightnessPlus_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                // Upper bound is 13, so the largest value sent is 13 * 16 = 208; shown 12 becomes
                // 13 and sends 208, and a further click does nothing.
                if (int.Parse(txtBrightness.Text) < 13)
                {
                    txtBrightness.Text = (int.Parse(txtBrightness.Text) + 1).ToString();
                    MainMod.cameraCameraControl("1", (int.Parse(txtBrightness.Text) * 16).ToString(), sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Contrast stays between 1 and 4 and is sent unscaled as parameter '2'; shown 2 becomes 1
        /// and sends '1', while shown 1 ignores the click.
        /// </summary>
        private void btnContrastMinus_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                if (int.Parse(txtContrast.Text) > 1)
                {
                    txtContrast.Text = (int.Parse(txtContrast.Text) - 1).ToString();
                    MainMod.cameraCameraControl("2", txtContrast.Text, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnContrastPlus_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                // Shown 3 becomes 4 and sends '4'; at 4 the click does nothing.
                if (int.Parse(txtContrast.Text) < 4)
                {
                    txtContrast.Text = (int.Parse(txtContrast.Text) + 1).ToString();
                    MainMod.cameraCameraControl("2", txtContrast.Text, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Pressing starts a diagonal move. The asked direction is turned into what the camera must
        /// do given how its image is turned: flip swaps up and down, mirror swaps left and right,
        /// and both swap each, so up-left becomes right-down.
        /// </summary>
        private void btnMoveUpLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (((MainForm)this.Owner).ptzFlip && ((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_UP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_UP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Every diagonal release sends the same PTZ_STOP, whichever code its press chose.
        /// </summary>
        private void btnMoveUpLeft_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Flip swaps the tilt direction; mirror does not matter for a straight vertical move.
        /// </summary>
        private void btnMoveUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(TILT_UP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(TILT_DOWN, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// The stop is chosen with the same ptzFlip test as the press, so it matches the direction
        /// that was started as long as ptzFlip has not changed in between.
        /// </summary>
        private void btnMoveUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(TILT_UP_STOP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(TILT_DOWN_STOP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Same mapping as up-left with left and right exchanged: both flags give left-down, flip
        /// alone right-down, mirror alone left-up, neither right-up.
        /// </summary>
        private void btnMoveUpRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (((MainForm)this.Owner).ptzFlip && ((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_UP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_UP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnMoveUpRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Mirror swaps the pan direction; flip is ignored for a horizontal move.
        /// </summary>
        private void btnMoveLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PAN_LEFT, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PAN_RIGHT, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Uses the same ptzMirror test as the press, so a mirrored left press started PAN_RIGHT
        /// and is ended with PAN_RIGHT_STOP.
        /// </summary>
        private void btnMoveLeft_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PAN_LEFT_STOP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PAN_RIGHT_STOP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Press sends PTZ_CENTER and release sends PTZ_STOP, like the diagonals.
        /// </summary>
        private void btnMoveCenter_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_CENTER, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnMoveCenter_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Opposite of btnMoveLeft: PAN_RIGHT without mirror, PAN_LEFT with it, and the release
        /// handler picks the matching stop.
        /// </summary>
        private void btnMoveRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PAN_RIGHT, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PAN_LEFT, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnMoveRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PAN_RIGHT_STOP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PAN_LEFT_STOP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Both flags give right-up, flip alone left-up, mirror alone right-down, neither
        /// left-down.
        /// </summary>
        private void btnMoveDownLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (((MainForm)this.Owner).ptzFlip && ((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_UP, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_UP, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_DOWN, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnMoveDownLeft_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Opposite of btnMoveUp: without flip this tilts down, with flip it tilts up, and the
        /// release handler makes the same choice for its stop code.
        /// </summary>
        private void btnMoveDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(TILT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(TILT_UP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnMoveDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (!((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(TILT_DOWN_STOP, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(TILT_UP_STOP, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        /// <summary>
        /// Both flags give left-up, flip alone right-up, mirror alone left-down, neither
        /// right-down.
        /// </summary>
        private void btnMoveDownRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                if (((MainForm)this.Owner).ptzFlip && ((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_UP, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzFlip)
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_UP, sourceUri.Host, sourceUri.Query);
                }
                else if (((MainForm)this.Owner).ptzMirror)
                {
                    MainMod.cameraDecoderControl(PTZ_LEFT_DOWN, sourceUri.Host, sourceUri.Query);
                }
                else
                {
                    MainMod.cameraDecoderControl(PTZ_RIGHT_DOWN, sourceUri.Host, sourceUri.Query);
                }
            }
        }

        private void btnMoveDownRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Opens the store menu at the button's top-right corner; it needs no connection check
        /// because each menu item checks camConnected itself.
        /// </summary>
        private void btnSetPreset_Click(object sender, EventArgs e)
        {
            this.menuSetPreset.Show(this.btnSetPreset, this.btnSetPreset.Width, 0);
        }

        private void btnRecallPreset_Click(object sender, EventArgs e)
        {
            // Opens the recall menu the same way, beside its own button.
            this.menuRecPreset.Show(this.btnRecallPreset, this.btnRecallPreset.Width, 0);
        }

        private void btnZoomIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                // Zoom uses bare codes in pairs: 18 starts zoom in and 19 ends it, while 16 starts
                // zoom out and 17 ends it. Keep each press and release together if these are
                // edited.
                MainMod.cameraDecoderControl(18, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnZoomIn_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(19, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnZoomOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(16, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnZoomOut_MouseUp(object sender, MouseEventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(17, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Patrol start and stop are single commands on click; releasing sends nothing, so a
        /// running patrol stops only through the matching Off button.
        /// </summary>
        private void btnHPatrol_On_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_HPATROL, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnVPatrol_On_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_VPATROL, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// IO_ON and IO_OFF are sent one per click, with no check of the current switch state.
        /// </summary>
        private void btnIO_On_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(IO_ON, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnHPatrol_Off_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_HPATROL_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnVPatrol_Off_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(PTZ_VPATROL_STOP, sourceUri.Host, sourceUri.Query);
            }
        }

        private void btnIO_Off_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(IO_OFF, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Preset slots use paired codes: storing slot n sends 30 + 2*(n-1) and recalling it sends
        /// the next odd code, 31 + 2*(n-1), so slot 1 stores with 30 and recalls with 31, and slot
        /// 9 uses 46 and 47.
        /// </summary>
        private void menuSet_1_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(30, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_2_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(32, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_3_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(34, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_4_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(36, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_5_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(38, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_6_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(40, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_7_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(42, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_8_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(44, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuSet_9_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(46, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Recall code for slot 1, one above its store code 30 in menuSet_1_Click.
        /// </summary>
        private void menuRec_1_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(31, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_2_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(33, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_3_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(35, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_4_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(37, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_5_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(39, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_6_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(41, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_7_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(43, sourceUri.Host, sourceUri.Query);
            }
        }

        private void menuRec_8_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(45, sourceUri.Host, sourceUri.Query);
            }
        }

        /// <summary>
        /// Last slot: 47 = 31 + 2*8, one above store code 46.
        /// </summary>
        private void menuRec_9_Click(object sender, EventArgs e)
        {
            if (camConnected)
            {
                MainMod.cameraDecoderControl(47, sourceUri.Host, sourceUri.Query);
            }
        }
    }
}
