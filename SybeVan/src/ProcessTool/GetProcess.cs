/*
 * Identifies running processes and the foreground window. CurrentProcess has static helpers that
 * list process names, count instances by name, check whether a name is running, and derive a
 * process name from an executable's version info. It also wraps Win32 calls that read the
 * foreground window's process name and window class. A singleton instance remembers the last
 * foreground ProcessInfo, so callers can poll haveChange and then call SetCurrentProcess to record
 * the new one. ProcessInfo pairs a process name with a window class name, compares by both, and
 * offers fixed pairs for explorer shell windows.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;


using System.Runtime.InteropServices;
using System.Text;

namespace SybeVan.ProcessTool
{
    /// <summary>
    /// Event args to represent a process change
    /// </summary>
    public class CurrentProcessEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="CurrentProcess"/>
        /// </summary>
        public readonly CurrentProcess currentProcess;

        /// <summary>
        /// Create a new instance of <see cref="CurrentProcessEventArgs"/>
        /// </summary>
        /// <param name="p_currentProcess">The <see cref="CurrentProcess"/> identified by the event</param>
        public CurrentProcessEventArgs(
            CurrentProcess p_currentProcess)
        {
            currentProcess = p_currentProcess;

        }

    }

    public class CurrentProcess
    {
        #region static tool

        /// <summary>
        /// Win32 calls used by the foreground-window properties: they return the active window
        /// handle, the id of the process that owns it, and its window class name.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        #endregion

        #region static area

        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static CurrentProcess instance;

        /// <summary>
        /// Each read takes a new snapshot of all running processes.
        /// </summary>
        public static Process[] GetAll { get { return Process.GetProcesses(); } }

        public static string[] GetAllWindowsProcessName
        {
            get
            {
                Process[] tabProc = Process.GetProcesses();
                List<String> lstProcName = new List<String>();

                foreach (Process process in tabProc)
                {
                    // Only processes with a non-empty main window title are listed, as a sign they
                    // own a visible window; one that ends while they are read throws and is passed
                    // over.
                    try
                    {
                        if (process.MainWindowTitle.Length > 0)
                            lstProcName.Add(process.ProcessName);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }

                return lstProcName.ToArray();
            }
        }

        /// <summary>
        /// One entry per process, so a program running twice appears twice.
        /// </summary>
        public static string[] GetAllProcessName
        {
            get
            {
                Process[] tabProc = Process.GetProcesses();
                List<String> lstProcName = new List<String>();

                foreach (Process process in tabProc)
                {
                    lstProcName.Add(process.ProcessName);
                }

                return lstProcName.ToArray();
            }
        }

        /// <summary>
        /// Program calls this with the product name. The count includes the calling process, so a
        /// value above 1 means another copy with that name is running.
        /// </summary>
        public static int GetNbInstance(string ProcessToCheck)
        {
            // Under Mono a process that ends while they are listed is passed over here, where
            // reading ProcessName from GetProcesses() would throw.
            return Process.GetProcessesByName(ProcessToCheck).Length;
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison and returns at the first match.
        /// </summary>
        public static bool IsExecuted(string ProcessToCheck)
        {
            Process[] tabProc = Process.GetProcesses();

            foreach (Process process in tabProc)
            {
                if (process.ProcessName == ProcessToCheck)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries InternalName, then OriginalFilename, then the file name, removing any extension;
        /// for example, "C:\Tools\app.exe" with no version names gives "app". A missing file makes
        /// GetVersionInfo throw FileNotFoundException, which is not caught here.
        /// </summary>
        public static string GetProcessNameFromEXE(string exePath)
        {
            System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(exePath);

            if (!string.IsNullOrEmpty(versionInfo.InternalName))
            {
                string processName = versionInfo.InternalName;
                string ext = System.IO.Path.GetExtension(processName);

                if (ext.Length > 0)
                    processName = removeExtension(processName);

                return processName;
            }

            if (!string.IsNullOrEmpty(versionInfo.OriginalFilename))
            {
                string processName = versionInfo.OriginalFilename;
                string ext = System.IO.Path.GetExtension(processName);

                if (ext.Length > 0)
                    processName = removeExtension(processName);

                return processName;
            }
            else
            {
                string processName = Path.GetFileName(exePath);
                processName = removeExtension(processName);
                return processName;
            }
        }

        /// <summary>
        /// Removes the last extension including its dot: "setup.tar.gz" has extension ".gz", of
        /// length 3, leaving "setup.tar".
        /// </summary>
        public static string removeExtension(string FileName)
        {
            int extSize = System.IO.Path.GetExtension(FileName).Length;
            return FileName.Substring(0, FileName.Length - extSize);
        }
        #endregion

        #region "Accessor"

        /// <summary>
        /// Starts as an empty pair, so the first haveChange check is true whenever the foreground
        /// window has a process name or class.
        /// </summary>
        private ProcessInfo lastProcessName = new ProcessInfo();

        public ProcessInfo getLastProcessName
        {
            get { return lastProcessName; }
        }

        #endregion

        #region "Singleton"

        public static CurrentProcess Instance
        {
            get
            {
                if (instance == null)
                    instance = new CurrentProcess();
                return instance;
            }
        }

        #endregion

        #region "Static"

        /// <summary>
        /// Gets the foreground window handle, then the id of its owning process, then that
        /// process's name, paired with the window class. GetProcessById throws ArgumentException if
        /// that process has already ended.
        /// </summary>
        public static ProcessInfo GetCurrentProcessInfo
        {
            get
            {
                IntPtr windowHandle = GetForegroundWindow();

                int pid;
                GetWindowThreadProcessId(windowHandle, out pid);
                Process process = Process.GetProcessById(pid);
                var processName = process.ProcessName;
                // GetClassName writes at most the buffer's capacity, truncating longer class
                // names.
                StringBuilder buffer = new StringBuilder(1024);
                GetClassName(windowHandle, buffer, buffer.Capacity);
                return new ProcessInfo(processName, buffer.ToString());
            }
        }

        /// <summary>
        /// Does the same lookup as GetCurrentProcessInfo, without the class name.
        /// </summary>
        public static string GetCurrentProcessName
        {
            get
            {
                IntPtr windowHandle = GetForegroundWindow();
                int pid;
                GetWindowThreadProcessId(windowHandle, out pid);
                Process process = Process.GetProcessById(pid);
                return process.ProcessName;
            }
        }


        #endregion

        #region "helpfull function"



        /// <summary>
        /// Reads the foreground window afresh on each call and compares it with the recorded pair
        /// through ProcessInfo's != operator, which checks both names. It does not update the
        /// record.
        /// </summary>
        public bool haveChange
        {
            get
            {
                return ((CurrentProcess.GetCurrentProcessInfo) != lastProcessName);
            }
        }

        /// <summary>
        /// Reads the foreground window again instead of reusing haveChange's reading, so a window
        /// switch between the two calls records the newer window.
        /// </summary>
        public void SetCurrentProcess()
        {
            lastProcessName = CurrentProcess.GetCurrentProcessInfo;
        }

        #endregion
    }

    /// <summary>
    /// This class represents a process name bind to a class name (a windows hook)
    /// For example :
    /// Tagname : explorer / ClassName : Shell_TrayWnd
    /// this is the SystrayIcon
    /// </summary>
    public class ProcessInfo
    {
        private string m_name = null;
        private string m_class = null;

        /// <summary>
        /// Fixed pairs for explorer shell windows, shared by every caller; their fields are only
        /// set in constructors, so no public member can change them.
        /// </summary>
        static private ProcessInfo empty = new ProcessInfo(string.Empty, string.Empty);
        static private ProcessInfo sysTray = new ProcessInfo("explorer", "Shell_TrayWnd");
        static private ProcessInfo startMenu = new ProcessInfo("explorer", "DV2ControlHost");
        static private ProcessInfo startButton = new ProcessInfo("explorer", "Button");
        static private ProcessInfo sysTrayIcons = new ProcessInfo("explorer", "NotifyIconOverflowWindow");


        #region "Accessor"

        public string ProcessName
        {
            get { return m_name; }
        }

        public string ClassName
        {
            get { return m_class; }
        }

        public static ProcessInfo Empty
        {
            get { return empty; }
        }

        public static ProcessInfo SysTray
        {
            get { return sysTray; }
        }

        public static ProcessInfo StartMenu
        {
            get { return startMenu; }
        }

        public static ProcessInfo StartButton
        {
            get { return startButton; }
        }

        public static ProcessInfo SysTrayIcons
        {
            get { return sysTrayIcons; }
        }

        #endregion

        public ProcessInfo()
        {
            m_name = string.Empty;
            m_class = string.Empty;
        }

        public ProcessInfo(string p_name, string p_class)
        {
            m_name = p_name;
            m_class = p_class;
        }

        public ProcessInfo(ProcessInfo model)
        {
            m_name = model.ProcessName;
            m_class = model.ClassName;
        }

        /// <summary>
        /// ("explorer", "Shell_TrayWnd") converts to "explorer - Shell_TrayWnd".
        /// </summary>
        public static implicit operator string(ProcessInfo psInfo)
        {
            return psInfo.ProcessName + " - " + psInfo.ClassName;
        }

        /// <summary>
        /// Compares both names case-sensitively; both operands must be non-null, since each side's
        /// properties are read directly.
        /// </summary>
        public static bool operator ==(ProcessInfo processInfo1, ProcessInfo processInfo2)
        {
            return (processInfo1.ProcessName == processInfo2.ProcessName
                && processInfo1.ClassName == processInfo2.ClassName);
        }

        public static bool operator !=(ProcessInfo processInfo1, ProcessInfo processInfo2)
        {
            return (processInfo1.ProcessName != processInfo2.ProcessName
                || processInfo1.ClassName != processInfo2.ClassName);
        }

        /// <summary>
        /// Because of the exact-type check, an instance of a derived type never equals a base
        /// instance.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            ProcessInfo p = (ProcessInfo)obj;
            return (this == p);
        }

        /// <summary>
        /// Example: ("explorer", "Button") hashes to 8 ^ 6 = 14; pairs whose names have the same
        /// lengths share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Made from the two names that equality compares, so equal instances hash alike.
            return this.ProcessName.Length ^ this.ClassName.Length;
        }

        /// <summary>
        /// Returns the same text as the implicit string conversion.
        /// </summary>
        public override string ToString()
        {
            return (string)this;
        }
    }
}
