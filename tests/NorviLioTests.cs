/*
 * Drives the program's Windows Forms dialogs under an X display: reading private controls by
 * reflection, typing keys, and feeding them a barcode or a camera picture. Get reads private
 * fields, and Pump runs the message loop until a condition holds. Focus gives a form the X
 * keyboard focus so that SendKeys reaches it. CheckedCode builds a code that passes KeyVerifier
 * part by part, which lets the entry dialog accept it before activation refuses it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Galdelio.Activation.Client;
using Microsoft.Win32;
using NorviLio;
using Xunit;
using ZXing;

namespace Tests
{
    /// <summary>NorviLio's forms under the X display of xvfb-run.</summary>
    public class NorviLioTests : Sandbox
    {
        /// <summary>
        /// Complete searches this alphabet in order and takes the first character that passes.
        /// </summary>
        const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        static T Get<T>(object form, string field)
        {
            // The field is read as a private instance field, so a misspelled name leaves GetField
            // returning null and the call throws.
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Runs the message loop until done() holds or the time (ms) is up.</summary>
        static void Pump(Func<bool> done, int ms = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Because the wait is bounded by time, a condition that never holds ends the wait
            // instead of hanging, and the asserts that follow then fail.
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>body followed by the first character that check accepts.</summary>
        static string Complete(string body, Func<string, bool> check)
        {
            // First throws InvalidOperationException if no character passes the check.
            return body + Chars.First(c => check(body + c));
        }

        /// <summary>A code whose ten parts and whole pass KeyVerifier's checks; it belongs to no request.</summary>
        static string CheckedCode()
        {
            // Parts 1 to 9 are each 9 characters plus one chosen check character, tested with
            // length 10 and position i. Part 10 is 8 plus 1, tested with length 9 and position 10.
            // A final character is then added so the whole string passes IsValidKeyString.
            string code = string.Join("-", Enumerable.Range(1, 9).Select(i => Complete("Ab3dE5gH9", p => KeyVerifier.IsValidKey(p, 10, i))));
            code += "-" + Complete("Zy8xW7vU", p => KeyVerifier.IsValidKey(p, 9, 10));
            return Complete(code, KeyVerifier.IsValidKeyString);
        }

        [DllImport("libX11")]
        static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")]
        static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11")]
        static extern int XCloseDisplay(IntPtr display);

        /// <summary>Gives the form the X keyboard focus, as a click on it would.</summary>
        static void Focus(Form form)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            // form.Handle is passed as the X window to focus.
            XSetInputFocus(display, form.Handle, 1, IntPtr.Zero);
            XCloseDisplay(display);
            // Waits up to 3 s for Windows Forms to report the form as active.
            Pump(() => Form.ActiveForm == form, 3000);
        }

        [Fact]
        public void DownloadStepShowsQrOfIosAddress()
        {
            // The download form reads this registry value, and the test decodes its QR image back
            // to the same text.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\GALDELIO\Active", "IosAppAddress", "https://example.com/ios/app");
            using (Form_AppDownloadIOS form = new Form_AppDownloadIOS())
            {
                Bitmap qr = (Bitmap)Get<PictureBox>(form, "pictureBox_ios").Image;
                Assert.Equal("https://example.com/ios/app", new BarcodeReader().Decode(qr).Text);
            }
        }

        [Fact]
        public void CodeEntryMarksWrongPartThenRefusesCodeOfNoRequest()
        {
            string code = CheckedCode();
            // Each part plus its dash takes 11 characters, so part 3 starts at index 22 and ends
            // at 31. The code keeps characters 0 to 30 and puts at 31 a character that fails the
            // check for part 3.
            string wrongThird = code.Substring(0, 31) + Chars.First(c => !KeyVerifier.IsValidKey(code.Substring(22, 9) + c, 10, 3)) + code.Substring(32);
            Form_SignInput form = new Form_SignInput();
            form.Show();
            Button ok = Get<Button>(form, "button_OK");
            Label error = Get<Label>(form, "label_error");

            form.SetActiveKeyByBarcode(wrongThird);
            // Only the wrong part turns red, and the part after it does not.
            Assert.Equal(Color.Red, Get<MaskedTextBox>(form, "maskedTextBox_Key3").BackColor);
            Assert.NotEqual(Color.Red, Get<MaskedTextBox>(form, "maskedTextBox_Key4").BackColor);
            Assert.False(ok.Enabled);

            // A scanner types the code: the hook fills the boxes, the checks pass, so OK runs by
            // itself, and the activation thread refuses the code (result 2).
            Focus(form);
            SendKeys.SendWait(code + "{ENTER}");
            // OK is enabled again once the activation attempt ends, so waiting on it lets the
            // thread's result reach the label.
            Pump(() => ok.Enabled);
            // Substring(22, 10) is the whole third part, so the typed code replaced the wrong one.
            Assert.Equal(code.Substring(22, 10), Get<MaskedTextBox>(form, "maskedTextBox_Key3").Text);
            Assert.Equal("离线激活失败。\r\n请检查输入的离线激活码是否与当前离线激活请求匹配。", error.Text);

            // This button closes the dialog with a Cancel result.
            Get<Button>(form, "button1").PerformClick();
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
        }

        [Fact]
        public void ScannerDialogHandsOverQuickScanNotSlowTyping()
        {
            string handed = null;
            Form_Scanner form = new Form_Scanner();
            form.SetActiveKey += key => handed = key;
            form.Show();
            Focus(form);

            foreach (string key in new[] { "a", "B", "3", "{ENTER}" })
            {
                SendKeys.SendWait(key);
                // With 150 ms between keys the input counts as slow typing, so the Enter hands
                // nothing over and the dialog stays open.
                Thread.Sleep(150);
            }
            Application.DoEvents();
            Assert.Null(handed);
            Assert.False(form.IsDisposed);

            // The whole string arrives at once as a scan, so it is handed over even though it has
            // only two parts, and the dialog then closes itself.
            SendKeys.SendWait("Ab3dE5gH9k-Zy8xW7vU6t{ENTER}");
            Pump(() => form.IsDisposed, 3000);
            Assert.Equal("Ab3dE5gH9k-Zy8xW7vU6t", handed);
        }

        [Fact]
        public void CameraReadsQrCodeOrSaysNoCamera()
        {
            // Ten copies of one part joined by dashes.
            string code = string.Join("-", Enumerable.Repeat("Ab3dE5gH9k", 10));
            string picture = Path.Combine(Dir, "camera.png");
            Barcoder.CreateQrcode(code).Save(picture);
            // The variable names the picture the form uses as its camera. With it cleared, the
            // form finds no camera.
            Environment.SetEnvironmentVariable("NORVILIO_CAMERAS", picture);
            string handed = null;
            Form_Camera2 form = new Form_Camera2();
            form.SetActiveKey += key => handed = key;
            form.Show();
            // Reading the code hands it over and disposes the form.
            Pump(() => form.IsDisposed);
            Assert.Equal(code, handed);

            Environment.SetEnvironmentVariable("NORVILIO_CAMERAS", null);
            form = new Form_Camera2();
            form.Show();
            // With no camera, the form stays open and shows the no-camera text in this label.
            Assert.Equal("没有找到相机", Get<Label>(form, "label_permission_info1").Text);
            Get<Button>(form, "button_Cancel").PerformClick();
            // Cancel closes and disposes the form.
            Assert.True(form.IsDisposed);
        }
    }
}
