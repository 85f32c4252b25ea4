/*
 * Collects a ten-part offline activation code, checks it, and applies it to the running system on
 * a worker thread. The code can be typed, pasted with Ctrl+V across the boxes, or delivered as a
 * dashed string by the barcode hook, the camera form or the scanner form. Every source sets box
 * text, so every path runs the boxes' TextChanged handlers, which check single parts, then the
 * joined code, and enable OK only when the joined check passes. OK disables the inputs and starts
 * ActiveOffline, which turns the code into a marker, restarts ClipSVC, checks activation and
 * stores the serial number and product key given earlier through SetSnPk. It then hands a numeric
 * result back to the UI thread for SetActiveOfflineResult. Cancel kills the process, and the
 * previous-step button closes the form with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using Galdelio.Activation.Client;
using System.Threading;
using ZXing;
using ZXing.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Newtonsoft.Json;
using System.Diagnostics;

namespace NorviLio
{
    /// <summary>
    /// 激活码窗口
    /// </summary>
    public partial class Form_SignInput : Form
    {
        /// <summary>
        /// This is null until the first OK click and is only read by Cancel to abort a running
        /// activation.
        /// </summary>
        private Thread activeThread = null;  // 激活线程
		/// <summary>
		/// Set through SetSnPk before activation. It stays null if that was never called.
		/// </summary>
		private string OrigSN; // 原始序列号
		/// <summary>
		/// Paired with OrigSN and read only after a successful activation. Both go to the registry,
		/// and both go into the JSON entry written to UEFI when the length rule there holds.
		/// </summary>
		private string OrigPK; // 原始产品密钥

		/// <summary>
		/// 初始化激活码窗口
		/// </summary>
		public Form_SignInput()
        {
            // InitializeComponent must run first, because it creates button_Cancel and sets the
            // location that the size is computed from.
            InitializeComponent();
            // The size is derived from the Cancel button. Example: 595 + 138 = 733 wide and 281 +
            // 81 = 362 high, leaving margin and border around it.
            this.Width = button_Cancel.Location.X + 138;
            this.Height = button_Cancel.Location.Y + 81;
            // The field initializer has already created BarCode before the constructor body runs.
            // The hook listens from construction until Cancel or previous step stops it.
            this.BarCode.BarCodeEvent += BarCode_BarCodeEvent;
            this.BarCode.Start();
        }
        /// <summary>
        /// Matches ShowInfo's signature, so BeginInvoke can post ShowInfo itself back onto the UI
        /// thread with the scanned value as its argument.
        /// </summary>
        delegate void ShowInfoDelegate(BarCodeHook.BarCodes barCode);
        /// <summary>
        /// One hook per form. It is started in the constructor, and the only calls that stop it are
        /// in the Cancel and previous-step handlers.
        /// </summary>
        BarCodeHook BarCode = new BarCodeHook();

        /// <summary>
        /// The hook can raise its event off the UI thread. BeginInvoke re-posts the call to the UI
        /// thread without blocking the hook.
        /// </summary>
        private void ShowInfo(BarCodeHook.BarCodes barCode)
        {
            // When the hook raises its event on another thread, the call is re-posted and this
            // invocation returns at once. The posted copy then runs on the UI thread, where
            // InvokeRequired is false, so it falls through to the check below.
            if (InvokeRequired)
            {
                this.BeginInvoke(new ShowInfoDelegate(ShowInfo), barCode);
                return;
            }
            // Invalid scans are dropped without any message.
            if (barCode.IsValid)
            {
                // This may do more than fill the boxes. When the scanned code passes the combined
                // check, SetActiveKeyByBarcode also starts activation.
                SetActiveKeyByBarcode(barCode.BarCode);
            }
        }

        /// <summary>
        /// This is a thin forwarder, so the marshaling logic lives in ShowInfo, which can re-enter
        /// itself through BeginInvoke.
        /// </summary>
        private void BarCode_BarCodeEvent(BarCodeHook.BarCodes barCode)
        {
            ShowInfo(barCode);
        }

		/// <summary>
		/// 设置原始序列号和产品密钥
		/// </summary>
		public void SetSnPk(string sn, string pk)
        {
            // No check happens here. Length and null are first examined after a successful
            // activation, just before the UEFI write.
            OrigSN = sn;
            // Both values are only stored here. ActiveOffline is the only reader, after a
            // successful activation, so the call must come before OK is pressed for the values to
            // be saved.
            OrigPK = pk;
        }

		/// <summary>
		/// 合并激活码
		/// </summary>
		private void checkMaskedTextBoxData(bool ChangeFocus)
        {
            // 获取激活码
            string Key1 = maskedTextBox_Key1.Text;
            // With the default TextMaskFormat, Text leaves out the '*' prompts and shows unfilled
            // slots as spaces. Stripping spaces leaves only the typed characters, so length 10
            // means the part is full.
            Key1 = Key1.Replace(" ", string.Empty).Trim();
            string Key2 = maskedTextBox_Key2.Text;
            Key2 = Key2.Replace(" ", string.Empty).Trim();
            string Key3 = maskedTextBox_Key3.Text;
            Key3 = Key3.Replace(" ", string.Empty).Trim();
            string Key4 = maskedTextBox_Key4.Text;
            Key4 = Key4.Replace(" ", string.Empty).Trim();
            string Key5 = maskedTextBox_Key5.Text;
            Key5 = Key5.Replace(" ", string.Empty).Trim();
            string Key6 = maskedTextBox_Key6.Text;
            Key6 = Key6.Replace(" ", string.Empty).Trim();
            string Key7 = maskedTextBox_Key7.Text;
            Key7 = Key7.Replace(" ", string.Empty).Trim();
            string Key8 = maskedTextBox_Key8.Text;
            Key8 = Key8.Replace(" ", string.Empty).Trim();
            string Key9 = maskedTextBox_Key9.Text;
            Key9 = Key9.Replace(" ", string.Empty).Trim();
            string Key10 = maskedTextBox_Key10.Text;
            // All ten parts are read whatever ChangeFocus is. When ChangeFocus is false nothing
            // else happens, and every caller in this form passes true.
            Key10 = Key10.Replace(" ", string.Empty).Trim();

            // 如果输入完成，则跳到下一个输入框
            if (ChangeFocus)
            {
                // Focus moves to the first part that is not yet full. The whole code is checked
                // only once all ten parts hold ten characters.
                if (Key1.Length != 10)
                {
                    // Example: parts one to three are full and part four holds 7 characters. Focus
                    // goes to box four and the combined check is skipped, so OK keeps whatever
                    // state the caller left it in.
                    maskedTextBox_Key1.Focus();
                    return;
                }
                else if (Key2.Length != 10)
                {
                    maskedTextBox_Key2.Focus();
                    return;
                }
                else if (Key3.Length != 10)
                {
                    maskedTextBox_Key3.Focus();
                    return;
                }
                else if (Key4.Length != 10)
                {
                    maskedTextBox_Key4.Focus();
                    return;
                }
                else if (Key5.Length != 10)
                {
                    maskedTextBox_Key5.Focus();
                    return;
                }
                else if (Key6.Length != 10)
                {
                    maskedTextBox_Key6.Focus();
                    return;
                }
                else if (Key7.Length != 10)
                {
                    maskedTextBox_Key7.Focus();
                    return;
                }
                else if (Key8.Length != 10)
                {
                    maskedTextBox_Key8.Focus();
                    return;
                }
                else if (Key9.Length != 10)
                {
                    maskedTextBox_Key9.Focus();
                    return;
                }
                else if (Key10.Length != 10)
                {
                    // Part ten must also be exactly ten characters here. A nine-character part ten
                    // therefore keeps focus in box ten and never reaches the combined check.
                    maskedTextBox_Key10.Focus();
                    return;
                }
                else
                {
                    // 检查激活码是否合法
                    if (KeyVerifier.IsValidKeyString(Key1 + "-" + Key2 + "-" + Key3 + "-" + Key4 + "-" + Key5 + "-" + Key6 + "-" + Key7 + "-" + Key8 + "-" + Key9 + "-" + Key10))
                    {
                        // 所有激活码都合法
                        maskedTextBox_Key1.BackColor = SystemColors.Window;
                        // Every box is reset, including any that an earlier failed combined check
                        // had turned red.
                        maskedTextBox_Key2.BackColor = SystemColors.Window;
                        maskedTextBox_Key3.BackColor = SystemColors.Window;
                        maskedTextBox_Key4.BackColor = SystemColors.Window;
                        maskedTextBox_Key5.BackColor = SystemColors.Window;
                        maskedTextBox_Key6.BackColor = SystemColors.Window;
                        maskedTextBox_Key7.BackColor = SystemColors.Window;
                        maskedTextBox_Key8.BackColor = SystemColors.Window;
                        maskedTextBox_Key9.BackColor = SystemColors.Window;
                        maskedTextBox_Key10.BackColor = SystemColors.Window;
                        // The yellow hint replaces any earlier error text, so a valid code clears
                        // the orange message from a previous failed check.
                        this.label_error.Text = "输入时请注意：\n离线激活码包含数字和大小写字母，请注意易混淆字符。";
                        label_error.ForeColor = Color.Yellow;
                        // Enabling OK fires button_OK_EnabledChanged, which hides the dimming
                        // label over the button.
                        button_OK.Enabled = true;
                        // With focus on OK, pressing Enter clicks it, so a typed or pasted code
                        // can be confirmed from the keyboard.
                        button_OK.Focus();
                    }
                    else
                    {
                        // OK is disabled before any box is marked, so none of the early returns
                        // below can leave it enabled.
                        button_OK.Enabled = false;
                        // 激活码不合法，标出
                        if (!KeyVerifier.IsValidKey(Key1, 10, 1))
                        {
                            // Only the first part that fails its own check is marked, and the
                            // method returns there. Later parts are not examined, so at most one
                            // box turns red on this path.
                            maskedTextBox_Key1.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key2, 10, 2))
                        {
                            maskedTextBox_Key2.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key3, 10, 3))
                        {
                            maskedTextBox_Key3.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key4, 10, 4))
                        {
                            maskedTextBox_Key4.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key5, 10, 5))
                        {
                            maskedTextBox_Key5.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key6, 10, 6))
                        {
                            maskedTextBox_Key6.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key7, 10, 7))
                        {
                            maskedTextBox_Key7.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key8, 10, 8))
                        {
                            maskedTextBox_Key8.BackColor = Color.Red;
                            return;
                        }
                        if (!KeyVerifier.IsValidKey(Key9, 10, 9))
                        {
                            maskedTextBox_Key9.BackColor = Color.Red;
                            return;
                        }
                        // Part ten is checked with 9 and 10 as its extra arguments, while boxes
                        // one to nine pass 10 and their own box number.
                        if (!KeyVerifier.IsValidKey(Key10, 9, 10))
                        {
                            maskedTextBox_Key10.BackColor = Color.Red;
                            return;
                        }


                        // Every part passed on its own but the joined code failed, so the error
                        // cannot be pinned to one box and all ten are marked.
                        maskedTextBox_Key1.BackColor = Color.Red;
                        maskedTextBox_Key2.BackColor = Color.Red;
                        maskedTextBox_Key3.BackColor = Color.Red;
                        maskedTextBox_Key4.BackColor = Color.Red;
                        maskedTextBox_Key5.BackColor = Color.Red;
                        maskedTextBox_Key6.BackColor = Color.Red;
                        maskedTextBox_Key7.BackColor = Color.Red;
                        maskedTextBox_Key8.BackColor = Color.Red;
                        maskedTextBox_Key9.BackColor = Color.Red;
                        maskedTextBox_Key10.BackColor = Color.Red;

                        // Orange marks a real mismatch, while the yellow text is only the input
                        // hint. The two colours separate the two states for the user.
                        this.label_error.Text = "输入的激活码中存在错误。\n请对比CMGE激活助手返回的离线激活码，并注意易混淆字符。";
                        label_error.ForeColor = Color.DarkOrange;
                    }
                }
            }
        }

		/// <summary>
		/// 检查激活码合法性
		/// </summary>
		private void maskedTextBox_Key1_TextChanged(object sender, EventArgs e)
        {
            // Spaces left by unfilled mask slots are removed, as in checkMaskedTextBoxData, so the
            // length counts only typed characters.
            string KeyMasked = maskedTextBox_Key1.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                // The part's own check runs first. The joined code is examined only when this part
                // is full and valid on its own.
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 1))
                {
                    maskedTextBox_Key1.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    // A full but invalid part blocks OK at once, without visiting the other boxes.
                    maskedTextBox_Key1.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                // Any partial content clears red and disables OK. Example: deleting one character
                // from a full valid part leaves nine, so OK turns off until the part is full
                // again.
                maskedTextBox_Key1.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        /// <summary>
        /// Boxes two to nine repeat box one's handler. They differ only in the box they read and
        /// the box number they pass to IsValidKey.
        /// </summary>
        private void maskedTextBox_Key2_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key2.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 2))
                {
                    maskedTextBox_Key2.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key2.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key2.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key3_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key3.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 3))
                {
                    maskedTextBox_Key3.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key3.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key3.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key4_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key4.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 4))
                {
                    maskedTextBox_Key4.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key4.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key4.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key5_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key5.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 5))
                {
                    maskedTextBox_Key5.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key5.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key5.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key6_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key6.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 6))
                {
                    maskedTextBox_Key6.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key6.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key6.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key7_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key7.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 7))
                {
                    maskedTextBox_Key7.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key7.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key7.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key8_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key8.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 8))
                {
                    maskedTextBox_Key8.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key8.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key8.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key9_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key9.Text.Replace(" ", string.Empty).Trim();
            if (KeyMasked.Length == 10)
            {
                if (KeyVerifier.IsValidKey(KeyMasked, 10, 9))
                {
                    maskedTextBox_Key9.BackColor = SystemColors.Window;
                    
                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key9.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key9.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }
        }
        private void maskedTextBox_Key10_TextChanged(object sender, EventArgs e)
        {
            string KeyMasked = maskedTextBox_Key10.Text.Replace(" ", string.Empty).Trim();
            // A failed combined check turns all ten boxes red, and only part ten's box is usually
            // edited next. Each earlier box that now passes on its own gets its normal colour back
            // here.
            if (maskedTextBox_Key1.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key1.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 1))
                    maskedTextBox_Key1.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key2.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key2.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 2))
                    maskedTextBox_Key2.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key3.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key3.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 3))
                    maskedTextBox_Key3.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key4.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key4.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 4))
                    maskedTextBox_Key4.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key5.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key5.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 5))
                    maskedTextBox_Key5.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key6.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key6.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 6))
                    maskedTextBox_Key6.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key7.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key7.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 7))
                    maskedTextBox_Key7.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key8.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key8.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 8))
                    maskedTextBox_Key8.BackColor = SystemColors.Window;
            }
            if (maskedTextBox_Key9.BackColor == Color.Red)
            {
                string k = maskedTextBox_Key9.Text.Replace(" ", string.Empty).Trim();
                if (KeyVerifier.IsValidKey(k, 10, 9))
                    maskedTextBox_Key9.BackColor = SystemColors.Window;
            }

            // Every change in box ten resets the message to the yellow hint, which also clears the
            // orange combined-check error before the part is checked again.
            this.label_error.Text = "输入时请注意：\n离线激活码包含数字和大小写字母，请注意易混淆字符。";
            label_error.ForeColor = Color.Yellow;

            // 检查届激活码是否合法
            if (KeyMasked.Length == 9)
            {
                // Nine characters get a part check and a colour but never enable OK, because the
                // combined check needs ten characters in every box.
                button_OK.Enabled = false;
                if (KeyVerifier.IsValidKey(KeyMasked, 9, 10))
                {
                    maskedTextBox_Key10.BackColor = SystemColors.Window;
                }
                else
                {
                    maskedTextBox_Key10.BackColor = Color.Red;
                }
            }
            else if (KeyMasked.Length == 10)
            {
                // Ten characters are checked with the same 9 and 10 arguments as the
                // nine-character case before the combined check runs.
                if (KeyVerifier.IsValidKey(KeyMasked, 9, 10))
                {
                    maskedTextBox_Key10.BackColor = SystemColors.Window;

                    // 合并激活码并检查合法性
                    checkMaskedTextBoxData(true);
                }
                else
                {
                    maskedTextBox_Key10.BackColor = Color.Red;
                    button_OK.Enabled = false;
                }
            }
            else
            {
                maskedTextBox_Key10.BackColor = SystemColors.Window;
                button_OK.Enabled = false;
            }

        }

        /// <summary>
        /// 窗颜色
        /// </summary>
        private void button_OK_EnabledChanged(object sender, EventArgs e)
        {
            // label_OK sits over button_OK and is shown only while the button is disabled, giving
            // the dimmed caption. Its border colour follows the same state.
            if (button_OK.Enabled)
            {
                // label_OK and label_pre are hidden and shown only from these EnabledChanged
                // handlers, so changing a button's Enabled is enough to update its look.
                label_OK.Visible = false;
                button_OK.FlatAppearance.BorderColor = SystemColors.ButtonFace;
            }
            else
            {
                label_OK.Visible = true;
                button_OK.FlatAppearance.BorderColor = SystemColors.ButtonShadow;
            }
        }

		/// <summary>
		/// 退出程序
		/// </summary>
		private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel ends the whole process, not just this dialog. The hook is stopped and a
            // running activation thread is aborted first. The thread is a foreground thread, so it
            // would otherwise keep the process alive.
            BarCode.Stop();
            // IsAlive is checked so that a finished thread, or one never started, is not aborted.
            if (activeThread != null && activeThread.IsAlive)
                activeThread.Abort();
            // Kill ends the process at once, so no form-closing events and no code after this line
            // run.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

		/// <summary>
		/// 设置离线激活结果
		/// </summary>
		private void SetActiveOfflineResult(uint Result)
        {
            // ActiveOffline sends 0 for success, 1 when the system did not become activated, and 2
            // when the code does not match the request. The default branch handles any other
            // value, which ActiveOffline does not produce.
            switch (Result)
            {
                case 0:
                    {
                        // 激活成功
                        if (ClipUefi.IsMarkerFileInUEFI())
                        {
                            // On success the inputs stay disabled, leaving Exit as the only way
                            // out.
                            label_error.Text = "Windows 10 远帆政府版已激活。";
                            label_error.Text += "\r\n激活授权文件已经写入 UEFI，重装后系统将自动激活。";
                        }
                        else
                        {
                            label_error.Text = "Windows 10 远帆政府版已激活。";
                            label_error.Text += "\r\n激活授权文件没有写入 UEFI，重装后系统需要重新激活。";
                        }
                        // Lime is used only for success. Failures use DarkOrange, and the hint and
                        // progress text use yellow.
                        label_error.ForeColor = Color.Lime;
                        label_error.Visible = true;
                        // The progress animation shown by button_OK_Click is hidden on every
                        // outcome, so each branch must hide it.
                        label_gif.Visible = false;
                    }
                    break;

                // The code matched the request, but the status check after the service restart did
                // not report the system as activated.
                case 1:
                    // 离线激活码无法激活当前系统
                    label_error.Text = "离线激活失败。\r\n";
                    label_error.Text += "离线激活码无法激活当前系统。";

                    label_error.ForeColor = Color.DarkOrange;
                    label_gif.Visible = false;
                    // Every failure path re-enables inputs, OK, previous step and the more-input
                    // button, so the user can correct the code and retry.
                    button_OK.Enabled = true;
                    button1.Enabled = true;
                    maskedTextBox_Key1.Enabled = true;
                    maskedTextBox_Key2.Enabled = true;
                    maskedTextBox_Key3.Enabled = true;
                    maskedTextBox_Key4.Enabled = true;
                    maskedTextBox_Key5.Enabled = true;
                    maskedTextBox_Key6.Enabled = true;
                    maskedTextBox_Key7.Enabled = true;
                    maskedTextBox_Key8.Enabled = true;
                    maskedTextBox_Key9.Enabled = true;
                    maskedTextBox_Key10.Enabled = true;
                    button2.Enabled = true;
                    break;

                // ActivationKeyToMarker rejected the code, and nothing was written.
                case 2:
                    // 离线激活码不匹配
                    label_error.Text = "离线激活失败。\r\n";
                    label_error.Text += "请检查输入的离线激活码是否与当前离线激活请求匹配。";

                    label_error.ForeColor = Color.DarkOrange;

                    label_gif.Visible = false;
                    button_OK.Enabled = true;
                    button1.Enabled = true;
                    maskedTextBox_Key1.Enabled = true;
                    maskedTextBox_Key2.Enabled = true;
                    maskedTextBox_Key3.Enabled = true;
                    maskedTextBox_Key4.Enabled = true;
                    maskedTextBox_Key5.Enabled = true;
                    maskedTextBox_Key6.Enabled = true;
                    maskedTextBox_Key7.Enabled = true;
                    maskedTextBox_Key8.Enabled = true;
                    maskedTextBox_Key9.Enabled = true;
                    maskedTextBox_Key10.Enabled = true;
                    button2.Enabled = true;
                    break;

                // The wording is generic because any value other than 0, 1 or 2 carries no detail
                // here.
                default:
                    label_error.Text = "离线激活失败。\r\n";
                    label_error.Text += "激活过程出现错误。";

                    label_error.ForeColor = Color.DarkOrange;

                    label_gif.Visible = false;
                    button_OK.Enabled = true;
                    button1.Enabled = true;
                    maskedTextBox_Key1.Enabled = true;
                    maskedTextBox_Key2.Enabled = true;
                    maskedTextBox_Key3.Enabled = true;
                    maskedTextBox_Key4.Enabled = true;
                    maskedTextBox_Key5.Enabled = true;
                    maskedTextBox_Key6.Enabled = true;
                    maskedTextBox_Key7.Enabled = true;
                    maskedTextBox_Key8.Enabled = true;
                    maskedTextBox_Key9.Enabled = true;
                    maskedTextBox_Key10.Enabled = true;
                    button2.Enabled = true;
                    break;
            }
        }

		/// <summary>
		/// 激活线程
		/// </summary>
		private void ActiveOffline()
        {
            // Zero means success. Each failure path below overwrites it before the result is
            // shown.
            uint error = 0;

            // 获取激活码
            string key = maskedTextBox_Key1.Text + "-" +
                         maskedTextBox_Key2.Text + "-" +
                         maskedTextBox_Key3.Text + "-" +
                         maskedTextBox_Key4.Text + "-" +
                         maskedTextBox_Key5.Text + "-" +
                         maskedTextBox_Key6.Text + "-" +
                         maskedTextBox_Key7.Text + "-" +
                         maskedTextBox_Key8.Text + "-" +
                         maskedTextBox_Key9.Text + "-" +
                         maskedTextBox_Key10.Text;

            // 转换成授权文件
            string ID;
            // Both out values come from ActivationKeyToMarker. ID decides which marker source is
            // used, and MarkerFileData is read only when ID is non-null.
            byte[] MarkerFileData;
            // A false return means the code does not belong to the current offline request (error
            // 2), and nothing is written. A non-null ID means the marker comes from the code
            // itself. A null ID means the marker must already be in UEFI. If that entry is missing
            // or invalid, nothing is written, but the service is still restarted and the status
            // check decides the result.
            if (ActivationCodeConver.ActivationKeyToMarker(key, out ID, out MarkerFileData))
            {
                // 符合当前请求，写入标记文件
                if (ID != null)
                {
                    // 老激活流程，写入标记文件
                    FileManager.WriteMarkerFile(MarkerFileData);
                }
                else
                {
                    // 新激活流程，从 UEFI 读取标记文件
                    ClipUefi.Entry entry;
                    // The && stops at a failed TryLoad, so entry.IsValid is read only on an entry
                    // that was actually loaded.
                    if (ClipUefi.TryLoad(ClipUefi.EntryType.Marker, out entry) && entry.IsValid)
                    {
                        FileManager.WriteMarkerFile(entry.Data);
                    }
                }

                // 重启 ClipSVC 激活系统
                ServiceControl.RestartService("ClipSVC");
                // The wait is a fixed three seconds, not a poll, so the status check below assumes
                // the service has finished by then.
                System.Threading.Thread.Sleep(3000);

                // 检查激活结果
                if (ActiveStatus.IsSystemActived())
                {
                    // 激活成功后，删除临时产生的注册表记录
                    GaldelioRegistry.RemoveUnsignedDeviceMarker();

                    // 成功激活，记录日志
                    Log.WriteEventLog("使用离线激活码激活当前系统成功。", EventLogEntryType.Information);
                    // The value is already 0 from its initialization. Setting it here keeps the
                    // success branch explicit next to the failure branches that set 1 and 2.
                    error = 0;

                    // 保存序列号和产品密钥
                    GaldelioRegistry.SaveUserSnPK(OrigSN, OrigPK);

                    // 将序列号和产品密钥写入UEFI
                    if (ClipUefi.IsUefiValid())
                    {
                        // If SetSnPk was never called, cl.SN is null and the Length check throws.
                        // The catch logs that, and error stays 0, so the user still sees success.
                        try
                        {
                            GaldelioLicense cl = new GaldelioLicense();
                            // VER is set to 1 before serializing, so every entry written here
                            // carries version 1 in its JSON.
                            cl.VER = 1;

                            // The serial must be 13 or 16 characters and the key 25. Any other
                            // length skips the UEFI write and writes no log entry.
                            cl.SN = OrigSN;
                            cl.PK = OrigPK;

                            // 保证SN和PK的合法性
                            if ((cl.SN.Length == 13 || cl.SN.Length == 16) && (cl.PK.Length == 25))
                            {
                                // 把对象序列化为字符串
                                string jsonStr = JsonConvert.SerializeObject(cl);
                                // Encoding.Default is the system ANSI code page on .NET Framework,
                                // so whatever reads this entry back must decode with the same code
                                // page.
                                if (ClipUefi.TrySave(ClipUefi.EntryType.SN_PK, Encoding.Default.GetBytes(jsonStr)))
                                {
                                    // 成功
                                    Log.WriteEventLog("向UEFI中写入序列号和产品密钥成功。", EventLogEntryType.Information);
                                }
                                else
                                {
                                    // 失败
                                    Log.WriteEventLog("向UEFI中写入序列号和产品密钥失败。", EventLogEntryType.Error);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the exception message is logged. The activation result shown to
                            // the user is unaffected.
                            Log.WriteEventLog("向UEFI中写入序列号和产品密钥失败：\r\n" + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }
                else
                {
                    // 如果不能激活当前系统，则要删除UEFI中不合法的激活授权文件
                    if (ClipUefi.IsUefiValid())
                        ClipUefi.TryDelete(ClipUefi.EntryType.Marker);

                    // 离线激活码无法激活当前系统
                    Log.WriteEventLog("使用离线激活码激活当前系统失败，离线激活码无法激活当前系统。", EventLogEntryType.Error);
                    // The marker in UEFI is deleted before this is reported, so a reinstall will
                    // not pick up a marker that failed to activate.
                    error = 1;
                }
            }
            else
            {
                // 离线激活码与当前请求不匹配
                Log.WriteEventLog("使用离线激活码激活当前系统失败，离线激活码跟离线激活请求不匹配。", EventLogEntryType.Error);
                // Nothing was written and ClipSVC was not restarted on this path.
                error = 2;
            }

            // 显示离线激活结果
            Invoke(new Action(() =>
            {
                // Invoke blocks the worker until the UI thread has applied the result, so the
                // thread ends only after the form shows the outcome.
                SetActiveOfflineResult(error);
            }));
        }

		/// <summary>
		/// 确认激活码
		/// </summary>
		private void button_OK_Click(object sender, EventArgs e)
        {
            // The animation and the progress text appear before the worker starts, and
            // SetActiveOfflineResult hides the animation again.
            label_gif.Visible = true;
            label_error.Text = "正在激活系统。\r\n";
            label_error.Text += "请等待使用离线激活过程完成。";

            label_error.ForeColor = Color.Yellow;
            // Inputs and navigation are disabled before the worker starts, so the code cannot
            // change during activation. Exit stays enabled throughout.
            button_OK.Enabled = false;
            button1.Enabled = false;
            maskedTextBox_Key1.Enabled = false;
            maskedTextBox_Key2.Enabled = false;
            maskedTextBox_Key3.Enabled = false;
            maskedTextBox_Key4.Enabled = false;
            maskedTextBox_Key5.Enabled = false;
            maskedTextBox_Key6.Enabled = false;
            maskedTextBox_Key7.Enabled = false;
            maskedTextBox_Key8.Enabled = false;
            maskedTextBox_Key9.Enabled = false;
            maskedTextBox_Key10.Enabled = false;
            button2.Enabled = false;
            // This is a new thread on every click. The previous reference is overwritten, but the
            // controls disabled above keep a second click from happening while one runs.
            activeThread = new Thread(ActiveOffline);
            // Start returns at once, so the UI stays responsive during the service restart and the
            // three-second wait.
            activeThread.Start();
        }

		/// <summary>
		/// 输入框
		/// </summary>
		private void PasteActiveKey(MaskedTextBox keyBox, string key, int pos)
        {
            // An offset at or past the end of the pasted text leaves this box's old content
            // untouched.
            if (pos >= key.Length)
                return;
            // At most ten characters go into one box. Example: 95 characters at offset 90 gives 5.
            if (key.Length > pos + 10)
            {
                // Example: 95 characters at offset 40 gives characters 40 to 49, and the old text
                // in the box is replaced.
                keyBox.Text = key.Substring(pos, 10);
            }
            else
            {
                // The remainder may be shorter than ten characters, which leaves the box partly
                // filled and OK disabled.
                keyBox.Text = key.Substring(pos);
            }
            // Each box takes focus as it is filled, so after a full paste the last box written
            // holds the focus.
            keyBox.Focus();
        }

        private void maskedTextBox_Key1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must equal exactly Ctrl+V, so combinations with extra modifiers such as
            // Ctrl+Shift+V do not match.
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        // Dashes are removed so a code copied in its dashed form spreads across
                        // the boxes ten characters at a time. If the clipboard reports Text but
                        // has no UnicodeText, the null cast throws and the catch ignores the
                        // paste.
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        // The caret position in box one is the split point for the clipboard text.
                        int pos = maskedTextBox_Key1.SelectionStart;
                        if (pos > maskedTextBox_Key1.Text.Length)
                            pos = maskedTextBox_Key1.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key1.Text = maskedTextBox_Key1.Text.Substring(0, pos);
                        // The caret position decides the split. Text before the caret is kept, and
                        // the box is topped up to ten. Example: caret at 3 in part one, 98 pasted
                        // characters. Part one gets 3 + 7, part two gets characters 7–16, and part
                        // ten gets 87–96. If the clipboard holds fewer than 10 - pos characters,
                        // the box keeps its text, Substring throws, and the empty catch drops the
                        // paste.
                        maskedTextBox_Key1.Text += Key.Substring(0, 10 - pos);
                        // Each later box starts ten characters further into the clipboard text,
                        // shifted back by the pos characters kept in box one.
                        PasteActiveKey(maskedTextBox_Key2, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key3, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key4, Key, 30 - pos);
                        PasteActiveKey(maskedTextBox_Key5, Key, 40 - pos);
                        PasteActiveKey(maskedTextBox_Key6, Key, 50 - pos);
                        PasteActiveKey(maskedTextBox_Key7, Key, 60 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 70 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 80 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 90 - pos);
                    }
                }
                catch
                {
                }
            }
        }

        private void maskedTextBox_Key2_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
        }
        /// <summary>
        /// Same as box one's paste handler, with box two as the first box. Offsets start at 10 -
        /// pos for box three, and the last offset, 80 - pos, lands in box ten.
        /// </summary>
        private void maskedTextBox_Key2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key2.SelectionStart;
                        if (pos > maskedTextBox_Key2.Text.Length)
                            pos = maskedTextBox_Key2.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key2.Text = maskedTextBox_Key2.Text.Substring(0, pos);
                        maskedTextBox_Key2.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key3, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key4, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key5, Key, 30 - pos);
                        PasteActiveKey(maskedTextBox_Key6, Key, 40 - pos);
                        PasteActiveKey(maskedTextBox_Key7, Key, 50 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 60 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 70 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 80 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box three's paste fills boxes three to ten, using offsets 10 - pos up to 70 - pos.
        /// </summary>
        private void maskedTextBox_Key3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key3.SelectionStart;
                        if (pos > maskedTextBox_Key3.Text.Length)
                            pos = maskedTextBox_Key3.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key3.Text = maskedTextBox_Key3.Text.Substring(0, pos);
                        maskedTextBox_Key3.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key4, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key5, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key6, Key, 30 - pos);
                        PasteActiveKey(maskedTextBox_Key7, Key, 40 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 50 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 60 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 70 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box four's paste fills boxes four to ten. Boxes before the caret box are never touched
        /// by any paste handler.
        /// </summary>
        private void maskedTextBox_Key4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();

                        int pos = maskedTextBox_Key4.SelectionStart;
                        if (pos > maskedTextBox_Key4.Text.Length)
                            pos = maskedTextBox_Key4.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key4.Text = maskedTextBox_Key4.Text.Substring(0, pos);
                        maskedTextBox_Key4.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key5, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key6, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key7, Key, 30 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 40 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 50 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 60 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box five's paste fills boxes five to ten, with offsets up to 50 - pos.
        /// </summary>
        private void maskedTextBox_Key5_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key5.SelectionStart;
                        if (pos > maskedTextBox_Key5.Text.Length)
                            pos = maskedTextBox_Key5.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key5.Text = maskedTextBox_Key5.Text.Substring(0, pos);
                        maskedTextBox_Key5.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key6, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key7, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 30 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 40 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 50 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box six's paste fills boxes six to ten.
        /// </summary>
        private void maskedTextBox_Key6_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();

                        int pos = maskedTextBox_Key6.SelectionStart;
                        if (pos > maskedTextBox_Key6.Text.Length)
                            pos = maskedTextBox_Key6.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key6.Text = maskedTextBox_Key6.Text.Substring(0, pos);
                        maskedTextBox_Key6.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key7, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 30 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 40 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box seven's paste fills boxes seven to ten, with offsets 10 - pos to 30 - pos.
        /// </summary>
        private void maskedTextBox_Key7_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key7.SelectionStart;
                        if (pos > maskedTextBox_Key7.Text.Length)
                            pos = maskedTextBox_Key7.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key7.Text = maskedTextBox_Key7.Text.Substring(0, pos);
                        maskedTextBox_Key7.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key8, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 20 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 30 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box eight's paste fills boxes eight to ten.
        /// </summary>
        private void maskedTextBox_Key8_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key8.SelectionStart;
                        if (pos > maskedTextBox_Key8.Text.Length)
                            pos = maskedTextBox_Key8.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key8.Text = maskedTextBox_Key8.Text.Substring(0, pos);
                        maskedTextBox_Key8.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key9, Key, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 20 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Box nine's paste fills only boxes nine and ten.
        /// </summary>
        private void maskedTextBox_Key9_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key9.SelectionStart;
                        if (pos > maskedTextBox_Key9.Text.Length)
                            pos = maskedTextBox_Key9.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key9.Text = maskedTextBox_Key9.Text.Substring(0, pos);
                        maskedTextBox_Key9.Text += Key.Substring(0, 10 - pos);
                        PasteActiveKey(maskedTextBox_Key10, Key, 10 - pos);
                    }
                }
                catch
                {
                }
            }
        }
        private void maskedTextBox_Key10_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.V | Keys.Control))
            {
                try
                {
                    IDataObject trans = Clipboard.GetDataObject();
                    if (trans.GetDataPresent(DataFormats.Text))
                    {
                        string Key = ((string)trans.GetData(DataFormats.UnicodeText)).Replace("-", string.Empty).Trim();
                        int pos = maskedTextBox_Key10.SelectionStart;
                        if (pos > maskedTextBox_Key10.Text.Length)
                            pos = maskedTextBox_Key10.Text.Length;
                        else if (Key.Length >= 10 - pos)
                            maskedTextBox_Key10.Text = maskedTextBox_Key10.Text.Substring(0, pos);
                        // Part ten has no box after it, so anything past its first 10 - pos
                        // characters is dropped.
                        maskedTextBox_Key10.Text += Key.Substring(0, 10 - pos);
                    }
                }
                catch
                {
                }
            }
        }

		/// <summary>
		/// 上一步
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
        {
            // The hook is stopped before closing, so scans no longer reach this form. DialogResult
            // Cancel lets the caller go back a step.
            BarCode.Stop();
            this.DialogResult = DialogResult.Cancel;
            // Close only returns the result to whoever opened the form. The process keeps running,
            // unlike with Cancel.
            this.Close();
        }

		/// <summary>
		/// 上一步选项发生改变
		/// </summary>
		private void button1_EnabledChanged(object sender, EventArgs e)
        {
            // label_pre covers button1 the same way label_OK covers button_OK.
            if (button1.Enabled)
            {
                // Same pattern as button_OK_EnabledChanged: the label is shown while the button is
                // disabled, and the border is switched to match.
                label_pre.Visible = false;
                button1.FlatAppearance.BorderColor = SystemColors.ButtonFace;
            }
            else
            {
                label_pre.Visible = true;
                button1.FlatAppearance.BorderColor = SystemColors.ButtonShadow;
            }
        }

		/// <summary>
		/// 通过扫码抢设置离线激活码
		/// </summary>
		public void SetActiveKeyByBarcode(string key)
        {
            // Scanned text must split into exactly ten dash-separated parts. Anything else is
            // ignored without feedback.
            string[] keys = key.Split('-');
            // Example: "A-B-C" splits into 3 parts and is dropped. A code with an extra dash
            // splits into 11 parts and is dropped too.
            if (keys.Length != 10)
                return;

            // Each assignment fires that box's TextChanged, which runs the same checks as typing
            // and may enable OK.
            maskedTextBox_Key1.Text = keys[0];
            // Parts are assigned in order. Earlier boxes are already filled when a later box's
            // TextChanged runs its combined check.
            maskedTextBox_Key2.Text = keys[1];
            maskedTextBox_Key3.Text = keys[2];
            maskedTextBox_Key4.Text = keys[3];
            maskedTextBox_Key5.Text = keys[4];
            maskedTextBox_Key6.Text = keys[5];
            maskedTextBox_Key7.Text = keys[6];
            maskedTextBox_Key8.Text = keys[7];
            maskedTextBox_Key9.Text = keys[8];
            maskedTextBox_Key10.Text = keys[9];

            // If the scanned code passes the combined check, activation starts without the user
            // pressing OK.
            if (button_OK.Enabled)
            {
                // Sender is passed as null. button_OK_Click ignores its arguments, so this starts
                // the same thread a real click would.
                button_OK_Click(null, EventArgs.Empty);
                maskedTextBox_Key1.Focus();
            }
        }

		/// <summary>
		/// 获取摄像头
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
        {
            // Focus goes back to box one before the menu opens.
            maskedTextBox_Key1.Focus();
            CameraCaptureEnum.CameraInfoHandle[] cameraInfoArray;
            CameraCaptureEnum cameraEnum = new CameraCaptureEnum();
            // A nonzero return is treated as failure. The camera item is refreshed each time the
            // menu opens, because devices can be added or removed between openings.
            if (cameraEnum.GetCameraInfo(out cameraInfoArray) != 0)
            {
                // The camera entry is disabled when enumeration reports an error, so a failed
                // enumeration and an empty device list look the same in the menu.
                ToolStripMenuItem_camera.Enabled = false;
            }
            else
            {
                if (cameraInfoArray.Length == 0)
                {
                    ToolStripMenuItem_camera.Enabled = false;
                }
                else
                {
                    ToolStripMenuItem_camera.Enabled = true;
                }
            }
            // The menu appears at (110, 30) relative to button2, which is the bottom edge of this
            // 128 × 30 button.
            contextMenuStrip1.Show(button2, new Point(110, 30));
        }

        private void ToolStripMenuItem_camera_Click(object sender, EventArgs e)
        {
            CameraCaptureEnum.CameraInfoHandle[] cameraInfoArray;
            CameraCaptureEnum cameraEnum = new CameraCaptureEnum();
            // Cameras are enumerated again on click, since one may have gone away after the menu
            // opened.
            if (cameraEnum.GetCameraInfo(out cameraInfoArray) != 0)
            {
                // The same message covers an enumeration error and an empty list, since both
                // branches show it.
                MessageBox.Show("没有找到摄像头");
            }
            else
            {
                if (cameraInfoArray.Length == 0)
                {
                    MessageBox.Show("没有找到摄像头");
                }
                else
                {
                    // ShowDialog blocks this handler until the camera form closes. Any code it
                    // delivers reaches SetActiveKeyByBarcode while the dialog is open.
                    Form_Camera2 frm = new Form_Camera2();
                    // Codes read by the camera go through the same path as the scanner hook,
                    // including the automatic start.
                    frm.SetActiveKey += this.SetActiveKeyByBarcode;
                    frm.ShowDialog();
                }
            }
        }

        private void ToolStripMenuItem_scaner_Click(object sender, EventArgs e)
        {
            // The scanner form is opened without any device check and feeds codes through the same
            // SetActiveKeyByBarcode path as the camera.
            Form_Scanner frm = new Form_Scanner();
            frm.SetActiveKey += this.SetActiveKeyByBarcode;
            frm.ShowDialog();
        }

		/// <summary>
		/// 阻止按回车键
		/// </summary>
		private void button2_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key pressed on this button opens the input menu. For Enter the key press is also
            // suppressed.
            if (e.KeyCode == Keys.Enter)
                e.SuppressKeyPress = true;
            // The key arguments are passed as the EventArgs parameter. button2_Click ignores both
            // arguments, so the menu opens as it does on a mouse click.
            button2_Click(sender, e);
        }
    }
}
