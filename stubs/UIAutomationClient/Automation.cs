// STAND-IN for Windows UI Automation (a host service, not rebuilt). Only the focus watch that the
// program calls is given: it follows the foreground window through user32 (on X11 the window with
// the input focus) and raises the handlers when it changes, with the element of that window.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Windows.Automation
{
    public delegate void AutomationFocusChangedEventHandler(object sender, AutomationFocusChangedEventArgs e);

    /// <summary>
    /// Carries no data in this stub, unlike UI Automation, whose arguments also give ObjectId and
    /// ChildId.
    /// </summary>
    public class AutomationFocusChangedEventArgs : EventArgs
    {
    }

    public class AutomationElement
    {
        public struct AutomationElementInformation
        {
            private readonly int processId;

            internal AutomationElementInformation(int processId)
            {
                this.processId = processId;
            }

            public int ProcessId
            {
                get { return processId; }
            }
        }

        private readonly AutomationElementInformation current;

        internal AutomationElement(int processId)
        {
            current = new AutomationElementInformation(processId);
        }

        /// <summary>
        /// Current gives only ProcessId here; the UI Automation element also gives Name, ClassName,
        /// BoundingRectangle and more.
        /// </summary>
        public AutomationElementInformation Current
        {
            get { return current; }
        }
    }

    public static class Automation
    {
        private const int PollMilliseconds = 200;

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        private static readonly List<AutomationFocusChangedEventHandler> handlers = new List<AutomationFocusChangedEventHandler>();
        private static Thread watcher;

        public static void AddAutomationFocusChangedEventHandler(AutomationFocusChangedEventHandler eventHandler)
        {
            lock (handlers)
            {
                handlers.Add(eventHandler);
                if (watcher != null) return;
                watcher = new Thread(Watch);
                watcher.Name = "Automation.focus";
                watcher.IsBackground = true;
                watcher.Start();
            }
        }

        /// <summary>
        /// Removes every handler, and the watch stops.
        /// </summary>
        public static void RemoveAllEventHandlers()
        {
            lock (handlers)
            {
                handlers.Clear();
            }
        }

        /// <summary>
        /// Moving focus between elements of one window raises nothing here, unlike UI Automation,
        /// which raises the event for each newly focused element.
        /// </summary>
        private static void Watch()
        {
            IntPtr last = GetForegroundWindow();
            while (true)
            {
                Thread.Sleep(PollMilliseconds);
                IntPtr window = GetForegroundWindow();
                AutomationFocusChangedEventHandler[] toCall;
                lock (handlers)
                {
                    if (handlers.Count == 0)
                    {
                        watcher = null;
                        return;
                    }
                    if (window == last) continue;
                    toCall = handlers.ToArray();
                }
                last = window;
                int pid;
                GetWindowThreadProcessId(window, out pid);
                AutomationElement element = new AutomationElement(pid);
                foreach (AutomationFocusChangedEventHandler handler in toCall)
                {
                    handler(element, new AutomationFocusChangedEventArgs());
                }
            }
        }
    }
}
