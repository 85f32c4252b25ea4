using System;
using System.Windows.Forms;

namespace NorviLio
{
    /// <summary>
    /// 扫描枪输入窗口：等待扫描枪的一次扫码，把结果交给 SetActiveKey 后关闭。
    /// </summary>
    public partial class Form_Scanner : Form
    {
        /// <summary>
        /// This must be assigned before the first valid scan arrives, because it is invoked without
        /// a null check.
        /// </summary>
        public SetActiveKeyByBarcodeHandle SetActiveKey;

        private BarCodeHook BarCode = new BarCodeHook();

        public Form_Scanner()
        {
            InitializeComponent();
            this.BarCode.BarCodeEvent += BarCode_BarCodeEvent;
            // The hook runs from construction until FormClosed stops it, whether the form closes
            // by scan, Cancel or Esc.
            this.BarCode.Start();
        }

        private void BarCode_BarCodeEvent(BarCodeHook.BarCodes barCode)
        {
            // Keys typed by hand are not a scan; the dialog keeps waiting.
            if (!barCode.IsValid)
                return;
            SetActiveKey(barCode.BarCode);
            this.Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Form_Scanner_FormClosed(object sender, FormClosedEventArgs e)
        {
            BarCode.Stop();
        }
    }
}
