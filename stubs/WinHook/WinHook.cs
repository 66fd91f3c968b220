// STAND-IN for the keyboard and mouse hook library. The keyboard hook captures the keys pressed in
// this program's own windows while it is installed; simulating input stands for the operating
// system's input injection, which is not rebuilt: it prints what it would send on the console.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace WinHook
{
    public class HookKeyboardEventArgs : EventArgs
    {
        public List<Keys> keyboardSequence;

        public HookKeyboardEventArgs(List<Keys> keyboardSequence)
        {
            this.keyboardSequence = keyboardSequence;
        }
    }

    /// <summary>
    /// While installed, takes the key messages of the program's windows; once all keys of a
    /// sequence are let go it raises HookKeyboardSequenceComplete with them in the order pressed.
    /// </summary>
    public class LocalWinKeyboardHook : IMessageFilter
    {
        public delegate void HookKeyboardSequenceCompleteEventHandler(object sender, HookKeyboardEventArgs e);

        public event HookKeyboardSequenceCompleteEventHandler HookKeyboardSequenceComplete;

        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        private static LocalWinKeyboardHook instance;
        private readonly List<Keys> sequence = new List<Keys>();
        private readonly List<Keys> held = new List<Keys>();
        private bool installed;

        public static LocalWinKeyboardHook Instance
        {
            get
            {
                if (instance == null) instance = new LocalWinKeyboardHook();
                return instance;
            }
        }

        /// <summary>
        /// Starts a new sequence and installs the hook.
        /// </summary>
        public void SetHookKeyboardSequence()
        {
            sequence.Clear();
            held.Clear();
            Install();
        }

        public void Install()
        {
            if (installed) return;
            Application.AddMessageFilter(this);
            installed = true;
        }

        public void Uninstall()
        {
            if (!installed) return;
            Application.RemoveMessageFilter(this);
            installed = false;
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYUP)
                return false;
            Keys key = (Keys)(m.WParam.ToInt64() & (long)Keys.KeyCode);
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
            {
                if (!held.Contains(key)) held.Add(key);
                if (!sequence.Contains(key)) sequence.Add(key);
                return true;
            }
            held.Remove(key);
            if (held.Count == 0 && sequence.Count > 0)
            {
                List<Keys> complete = new List<Keys>(sequence);
                sequence.Clear();
                // Raised after the message is filtered, so a handler may uninstall the hook.
                SynchronizationContext.Current.Post(delegate
                {
                    if (HookKeyboardSequenceComplete != null)
                        HookKeyboardSequenceComplete(this, new HookKeyboardEventArgs(complete));
                }, null);
            }
            return true;
        }

        public void simulate(List<Keys> keys, int pressDuring)
        {
            Console.WriteLine("WinHook.simulate : {0} (during {1} ms)", string.Join(" + ", keys), pressDuring);
        }
    }

    public class LocalWinMouseHook
    {
        private static LocalWinMouseHook instance;

        public static LocalWinMouseHook Instance
        {
            get
            {
                if (instance == null) instance = new LocalWinMouseHook();
                return instance;
            }
        }

        public void simulateLeftClick(Point point)
        {
            print("LeftClick", point);
        }

        public void simulateRightClick(Point point)
        {
            print("RightClick", point);
        }

        public void simulateDoubleLeftClick(Point point)
        {
            print("DoubleLeftClick", point);
        }

        public void simulateDoubleRightClick(Point point)
        {
            print("DoubleRightClick", point);
        }

        private static void print(string click, Point point)
        {
            Console.WriteLine("WinHook.simulate{0} : X = {1}, Y = {2}", click, point.X, point.Y);
        }
    }
}
