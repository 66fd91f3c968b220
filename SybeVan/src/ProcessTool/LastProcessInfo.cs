/*
 * Tracks which application most recently took focus, ignoring this application itself and shell
 * elements such as the Start menu, the tray and the Start button. The constructor registers a UI
 * Automation focus-changed handler. On each focus change the handler reads the current process
 * info and filters it. When the result differs from the stored value, it replaces the stored value
 * and raises OnProcessInfoChangeEvent. GetLast returns a new ProcessInfo built from the stored
 * value. Dispose, or the finalizer, unregisters the automation handlers and drops all event
 * subscribers.
 */
using System;
using System.Windows.Forms;
using System.Windows.Automation;

namespace SybeVan.ProcessTool
{
    public class OnProcessInfoChangeArgs : System.EventArgs
    {
        public readonly ProcessInfo ProcessInfo;

        public OnProcessInfoChangeArgs(ProcessInfo PSInfo)
        {
            this.ProcessInfo = PSInfo;
        }
    }

    class LastProcessInfo : IDisposable
    {
        public delegate void delegateOnProcessInfoChange(OnProcessInfoChangeArgs args);
        public event delegateOnProcessInfoChange OnProcessInfoChangeEvent;

        /// <summary>
        /// Kept in a field so the delegate given to Automation stays referenced for as long as this
        /// object lives.
        /// </summary>
        private AutomationFocusChangedEventHandler focusHandler;

        public ProcessInfo GetLast
        {
            get { return new ProcessInfo(last); }
        }
        private ProcessInfo last = ProcessInfo.Empty;

        public LastProcessInfo()
        {
            this.focusHandler += new AutomationFocusChangedEventHandler(OnFocusChanged);
            Automation.AddAutomationFocusChangedEventHandler(focusHandler);
        }
        ~LastProcessInfo()
        {
            this.Dispose(false);
        }
        private void OnFocusChanged(object sender, AutomationFocusChangedEventArgs args)
        {
            try
            {
                // Reading ProcessId throws when sender is not an AutomationElement or its element
                // is no longer available, and such events are logged and ignored.
                int pid = (sender as AutomationElement).Current.ProcessId;
            }
            catch (Exception exception)
            {
                Console.WriteLine("LastProcessUIautomation.OnFocusChanged exception: " + exception.ToString());
                return;
            }

            ProcessInfo current = CurrentProcess.GetCurrentProcessInfo;
            // On the first valid event, last is seeded with the current process, so the last ==
            // current check below then suppresses that first event.
            if (last == ProcessInfo.Empty)
                last = current;

            // Focus inside this application or its .vshost host never replaces last, so last keeps
            // pointing at the application the user came from.
            if ((current.ProcessName.ToLower() == Application.ProductName.ToLower())
                || (current.ProcessName.ToLower() == (Application.ProductName + ".vshost").ToLower())
            )
                return;

            if ((last == current)
                || (current.ProcessName.ToLower() == Application.ProductName.ToLower())
                || (current == ProcessInfo.StartMenu)
                || (current == ProcessInfo.SysTray) ||
                (current == ProcessInfo.SysTrayIcons) ||
                (current == ProcessInfo.StartButton)
            ) return;

            //NOTE : develop only
            if (Program.Testing)
            {
                // In testing mode, focus on the development environment's processes is ignored as
                // well.
                if (current.ProcessName.ToLower() == (Application.ProductName + ".vshost").ToLower()
                    || (current.ProcessName == "devenv")
                  )
                    return;
            }

            // last is updated before the event is raised, so subscribers that call GetLast see the
            // new value.
            this.last = current;
            Console.WriteLine("LastProcessUIautomation.OnFocusChanged : last = {0}", this.last);
            if (OnProcessInfoChangeEvent != null)
                OnProcessInfoChangeEvent(new OnProcessInfoChangeArgs(new ProcessInfo(last)));
        }
        #region IDisposable Members
        bool disposed = false;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Runs for both Dispose and the finalizer, and the disposed flag makes any repeat call do
        /// nothing. Automation.RemoveAllEventHandlers unregisters every UI Automation handler in
        /// the process, not only focusHandler.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (focusHandler != null)
                {
                    Automation.RemoveAllEventHandlers();
                    OnProcessInfoChangeEvent = null;
                }
                disposed = true;
            }
        }
        #endregion
    }
}
