using System.Drawing;
using ZXing;
using ZXing.QrCode;

namespace NorviLio
{
    /// <summary>
    /// 二维码生成
    /// </summary>
    public static class Barcoder
    {
        /// <summary>
        /// The QR code of text, 200 by 200 pixels like the picture box that shows it. Null when
        /// ZXing cannot encode the text (null, or too long for a QR code).
        /// </summary>
        public static Bitmap CreateQrcode(string text)
        {
            try
            {
                BarcodeWriter writer = new BarcodeWriter();
                writer.Format = BarcodeFormat.QR_CODE;
                writer.Options = new QrCodeEncodingOptions { Width = 200, Height = 200, Margin = 1, CharacterSet = "UTF-8" };
                return writer.Write(text);
            }
            catch
            {
                return null;
            }
        }
    }
}
