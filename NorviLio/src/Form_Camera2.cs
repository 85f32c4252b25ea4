/*
 * Shows a borderless camera preview that scans for a QR code and hands a matching key to
 * SetActiveKey. The constructor enumerates cameras, starts capture on the first one into the
 * picture box and starts a background thread. That thread polls every 200 ms, marshalling onto the
 * UI thread to copy the on-screen preview area to a bitmap and decode it with ZXing. A text of ten
 * 10-character parts joined by hyphens ends the loop, releases capture and closes the form. The
 * switch button cycles through cameras, and the close button aborts the thread before releasing
 * capture.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Galdelio.Activation.Client;

using ZXing;

namespace NorviLio {
    public partial class Form_Camera2 : Form {
        /// <summary>
        /// Sending WM_SYSCOMMAND with SC_MOVE + HTCAPTION (0xF010 + 2 = 0xF012) starts a system
        /// move, so the borderless form can be dragged by its body.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        /// <summary>
        /// Receives the full scanned text on the UI thread; it must be assigned before a matching
        /// code is decoded.
        /// </summary>
        public SetActiveKeyByBarcodeHandle SetActiveKey;
        /// <summary>
        /// Cameras from enumeration; InterfaceIndex indexes into this array and wraps at its
        /// length.
        /// </summary>
        private CameraCaptureEnum.CameraInfoHandle[] Infos;
        /// <summary>
        /// Current capture; the UI handlers and the scan thread's invoked delegates both use it,
        /// always on the UI thread.
        /// </summary>
        private CameraCapture HCapture = null;
        private UInt32 InterfaceIndex = 0;

        private Thread scanThread;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        public Form_Camera2() {
            InitializeComponent();
            
            // The window matches the preview: 640 wide and 88 + 480 + 80 = 648 high.
            this.Width = pictureBox_video.Width;
            this.Height = pictureBox_video.Location.Y + pictureBox_video.Height + 80;            
            
            CameraCaptureEnum hCameraCapture = new CameraCaptureEnum();                        
            // A non-zero result is treated as failure; the no-camera labels are shown, but
            // construction continues.
            if (hCameraCapture.GetCameraInfo(out Infos) != 0) {
                label_permission_info1.Text = "没有找到相机";
                label_permission_info1.Visible = true;
                label_permission_info2.Visible = true;
            }

            if (Infos.Length == 0) {
                label_permission_info1.Text = "没有找到相机";
                label_permission_info1.Visible = true;
                label_permission_info2.Visible = true;
            }

            // With one camera there is nothing to switch to, so the switch button is hidden.
            if (Infos.Length == 1) {
                button1.Visible = false;
            }

            try {
                // A failure here shows the exception message in the labels instead of stopping the
                // form from opening.
                HCapture = new CameraCapture(InterfaceIndex, pictureBox_video.Handle);
                HCapture.UpdateVideo();
            }
            catch (Exception exc) {
                label_permission_info1.Text = exc.Message;
                label_permission_info1.Visible = true;
                label_permission_info2.Visible = true;
            }

            scanThread = new Thread(ScanThread);
            scanThread.Start();
        }

        private void ScanThread() {
            bool bFinish = false;
            UInt32 failedCount = 0;
            
            // Waits one second before the first frame check.
            Thread.Sleep(1000);

            // Any exception in the loop, such as Invoke after the form is gone or the abort from
            // the close button, ends the thread silently.
            try
            {
                while (true) {
                    // Invoke blocks until the delegate has run, so bFinish and failedCount,
                    // captured locals set inside it, are current when read below.
                    this.Invoke(new Action(() => {
                        if (HCapture != null) {
                            // The code treats state 2 as live video; any other state counts as a
                            // failed poll.
                            if (HCapture.GetVideoState() == 2) {
                                failedCount = 0;

                                pictureBox_video.Visible = true;
                                label_permission_info1.Visible = false;
                                label_permission_info2.Visible = false;
                                label_permission_info3.Visible = false;

                                Bitmap bmp = new Bitmap(pictureBox_video.Width, pictureBox_video.Height);
                                Graphics g = Graphics.FromImage(bmp);
                                Point pt = this.PointToScreen(pictureBox_video.Location);
                                // Frames come from the screen area of the preview, so whatever
                                // covers the window on screen is what gets decoded.
                                g.CopyFromScreen(pt, new Point(0, 0), new Size(pictureBox_video.Width, pictureBox_video.Height));
                                g.Dispose();

                                Result result = new BarcodeReader().Decode(bmp);
                                bmp.Dispose();
                                // 109 characters is ten 10-character groups plus nine hyphens; the
                                // split check then confirms that exact layout.
                                if (result != null && result.Text.Length == 109) {
                                    string[] recs = result.Text.Split('-');
                                    if (recs.Length == 10 && recs[0].Length == 10 && recs[1].Length == 10 && recs[2].Length == 10 && recs[3].Length == 10 && recs[4].Length == 10 && recs[5].Length == 10 && recs[6].Length == 10 && recs[7].Length == 10 && recs[8].Length == 10 && recs[9].Length == 10) {
                                        SetActiveKey(result.Text);

                                        bFinish = true;

                                        // This return only leaves the delegate; the loop sees
                                        // bFinish after Invoke returns.
                                        return;
                                    }
                                }
                            }
                            else {
                                if (!label_permission_info1.Visible) {
                                    // The 11th consecutive failed poll (roughly 2 seconds at 200
                                    // ms each) shows the occupied message; while the first label
                                    // is already visible, failures are not counted.
                                    if (++failedCount > 10) {
                                        failedCount = 0;

                                        pictureBox_video.Visible = false;
                                        label_permission_info1.Text = "相机已被占用";
                                        label_permission_info1.Visible = true;
                                        label_permission_info3.Visible = true;
                                    }
                                }
                            }
                        }

                        return;
                    }));

                    if (bFinish) {
                        break;
                    }

                    Thread.Sleep(200);                
                }

                // After a match, capture is released and the form closed on the UI thread.
                this.Invoke(new Action(() => {
                    if (HCapture != null) {
                        HCapture.Release();
                    }

                    this.Close();

                    return;
                }));
            }
            catch
            {
            }
        }

        private void button_Cancel_MouseHover(object sender, EventArgs e)
        {
            // The close button shows image 0 normally, 1 on hover and 2 while pressed.
            button_Cancel.ImageIndex = 1;
        }

        private void button_Cancel_MouseLeave(object sender, EventArgs e)
        {
            button_Cancel.ImageIndex = 0;
        }

        private void button_Cancel_MouseDown(object sender, MouseEventArgs e)
        {
            button_Cancel.ImageIndex = 2;
        }

        private void Form_Camera2_MouseDown(object sender, MouseEventArgs e)
        {
            try {
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
            }
            catch {                
            }
        }

        private void pictureBox_video_Paint(object sender, PaintEventArgs e) {

        }

        private void button1_MouseHover(object sender, EventArgs e) {
            button1.ImageIndex = 1;
        }

        private void button1_MouseLeave(object sender, EventArgs e) {
            button1.ImageIndex = 0;
        }

        private void button1_MouseDown(object sender, MouseEventArgs e) {
            button1.ImageIndex = 2;
        }

        /// <summary>
        /// Back to the hover image, since the pointer is still over the button.
        /// </summary>
        private void button1_MouseUp(object sender, MouseEventArgs e) {
            button1.ImageIndex = 1;
        }

        private void button1_Click(object sender, EventArgs e) {
            try {
                label_permission_info1.Visible = false;
                label_permission_info2.Visible = false;
                label_permission_info3.Visible = false;

                if (HCapture != null) {
                    // The old capture is released before opening the next one.
                    HCapture.Release();
                }

                // Cycles cameras: with 3 cameras the index goes 0, 1, 2, 0.
                if (++InterfaceIndex >= Infos.Length) {
                    InterfaceIndex = 0;
                }

                HCapture = new CameraCapture(InterfaceIndex, pictureBox_video.Handle);
                HCapture.UpdateVideo();
            }
            catch (Exception exc) {
                pictureBox_video.Visible = false;
                label_permission_info1.Text = exc.Message;
                label_permission_info1.Visible = true;
                label_permission_info2.Visible = true;
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e) {
            if (scanThread != null) {
                // The scan loop is aborted first, so it stops polling before the capture is
                // released and the form closes.
                scanThread.Abort();

                scanThread = null;
            }
            
            if (HCapture != null) {
                HCapture.Release();
            }

            this.Close();
        }
    }
}
