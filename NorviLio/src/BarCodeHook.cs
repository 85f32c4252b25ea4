using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace NorviLio
{
    /// <summary>
    /// 扫码枪钩子。A barcode scanner types like a keyboard: its characters come in a quick run
    /// that ends with Enter. There is no global keyboard hook under Mono, so an application message
    /// filter watches the character messages of every window of this application instead.
    /// </summary>
    public class BarCodeHook : IMessageFilter
    {
        /// <summary>
        /// One run of characters ended by Enter. IsValid is true when the run came quickly
        /// enough to be a scan; otherwise it was typed by hand.
        /// </summary>
        public class BarCodes
        {
            public bool IsValid;
            public string BarCode;
        }

        public event Action<BarCodes> BarCodeEvent;

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;
        private const int VK_RETURN = 0x0D;
        // Longest pause between two keystrokes of one scan, in milliseconds. People type slower.
        private const int MaxInterval = 50;

        private StringBuilder keys = new StringBuilder();
        private int lastTime;

        public void Start()
        {
            Application.AddMessageFilter(this);
        }

        public void Stop()
        {
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// Collects the characters; a pause longer than MaxInterval starts a new run. Enter ends
        /// the run and raises BarCodeEvent. The message is never swallowed.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_CHAR && m.WParam.ToInt32() >= ' ')
            {
                int now = Environment.TickCount;
                if (now - lastTime > MaxInterval)
                    keys.Length = 0;
                lastTime = now;
                keys.Append((char)m.WParam.ToInt32());
            }
            else if (m.Msg == WM_KEYDOWN && m.WParam.ToInt32() == VK_RETURN)
            {
                // Enter is seen as a key, not a character: a form with an AcceptButton takes it
                // before it becomes one. The characters before it may still wait in the message
                // queue (Mono posts them after the keys), so the run is ended after them.
                SynchronizationContext.Current.Post(state => EndRun(), null);
            }
            return false;
        }

        private void EndRun()
        {
            BarCodes barCode = new BarCodes { IsValid = keys.Length > 0 && Environment.TickCount - lastTime <= MaxInterval, BarCode = keys.ToString() };
            keys.Length = 0;
            if (BarCodeEvent != null)
                BarCodeEvent(barCode);
        }
    }
}
