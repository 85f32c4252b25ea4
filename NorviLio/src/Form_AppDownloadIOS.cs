/*
 * Shows a fixed dialog with a QR code image of the address returned by
 * GaldelioRegistry.GetIosAppDownloadUrl; the picture stays empty if no address or no image comes
 * back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Galdelio.Activation.Client;

namespace NorviLio
{
    public partial class Form_AppDownloadIOS : Form
    {
        public Form_AppDownloadIOS()
        {
            InitializeComponent();

            // Window size follows the button position: with the button at (85, 276) the form
            // becomes 275 by 357 pixels.
            this.Width = button_Cancel.Location.X + 190;
            this.Height = button_Cancel.Location.Y + 81;
            
            String url = GaldelioRegistry.GetIosAppDownloadUrl();
            if (url == null) {
                MessageBox.Show("获取CMGE激活助手IOS版下载地址失败。", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            
                return;
            }

            Bitmap bmp = Barcoder.CreateQrcode(url);
            if (bmp != null) {
                pictureBox_ios.Image = bmp;
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
