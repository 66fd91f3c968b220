// STAND-IN for the USB HID library that reads the handset (a device is not rebuilt here).
// The handset is a text file named by the environment variable ESYTOUCH_HID: it counts as plugged
// in while the file exists, each line appended to it is one input report (bytes in hex, separated
// by spaces), and deleting the file unplugs it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace HID_Testing
{
    public class HIDDeviceException : Exception
    {
        public HIDDeviceException(string message) : base(message) { }
    }

    public abstract class InputReport
    {
        private byte[] buffer = new byte[0];

        public InputReport(HIDDevice oDev) { }

        public byte[] Buffer
        {
            get { return buffer; }
        }

        internal void SetData(byte[] data)
        {
            buffer = data;
        }

        public abstract void ProcessData();
    }

    public abstract class HIDDevice : IDisposable
    {
        public const string FileVariable = "ESYTOUCH_HID";
        private const int PollMilliseconds = 20;

        private string file;
        private long position;
        private Thread reader;
        private volatile bool disposed;

        public event EventHandler OnDeviceRemoved;

        /// <summary>
        /// The handset is found while the file exists, whatever the vendor and product ids; the
        /// reports read later are those appended from now on.
        /// </summary>
        public static HIDDevice FindDevice(int vid, int pid, Type deviceType)
        {
            string file = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
            HIDDevice device = (HIDDevice)Activator.CreateInstance(deviceType);
            device.file = file;
            device.position = new FileInfo(file).Length;
            return device;
        }

        public virtual InputReport CreateInputReport()
        {
            return null;
        }

        protected abstract void HandleDataReceived(InputReport oInRep);

        public void StartRead()
        {
            if (reader != null) return;
            reader = new Thread(ReadLoop);
            reader.Name = "HIDDevice.read";
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Drops the reports appended and not read yet.
        /// </summary>
        public void Flush()
        {
            if (File.Exists(file)) position = new FileInfo(file).Length;
        }

        /// <summary>
        /// One report object is read into again for each line, as a device fills its report
        /// buffer, so a line that its report rejects leaves the frame of the line before.
        /// </summary>
        private void ReadLoop()
        {
            InputReport report = CreateInputReport();
            StringBuilder pending = new StringBuilder();
            while (!disposed)
            {
                if (!File.Exists(file))
                {
                    disposed = true;
                    if (OnDeviceRemoved != null) OnDeviceRemoved(this, EventArgs.Empty);
                    return;
                }
                foreach (byte[] data in ReadNewLines(pending))
                {
                    report.SetData(data);
                    try
                    {
                        report.ProcessData();
                        HandleDataReceived(report);
                    }
                    catch (IndexOutOfRangeException ex)
                    {
                        Console.WriteLine("HIDDevice : report too short ({0})", ex.Message);
                    }
                }
                Thread.Sleep(PollMilliseconds);
            }
        }

        private List<byte[]> ReadNewLines(StringBuilder pending)
        {
            List<byte[]> reports = new List<byte[]>();
            try
            {
                using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    if (stream.Length < position) position = 0;
                    stream.Seek(position, SeekOrigin.Begin);
                    byte[] bytes = new byte[stream.Length - position];
                    int read = stream.Read(bytes, 0, bytes.Length);
                    position += read;
                    pending.Append(Encoding.ASCII.GetString(bytes, 0, read));
                }
            }
            catch (IOException)
            {
                return reports;
            }
            string text = pending.ToString();
            int end = text.LastIndexOf('\n');
            if (end < 0) return reports;
            pending.Remove(0, end + 1);
            foreach (string line in text.Substring(0, end).Split('\n'))
            {
                byte[] data = ParseLine(line);
                if (data != null) reports.Add(data);
            }
            return reports;
        }

        /// <summary>
        /// An empty line or one that is not hex bytes is no report.
        /// </summary>
        private static byte[] ParseLine(string line)
        {
            string[] parts = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            byte[] data = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!byte.TryParse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data[i]))
                {
                    Console.WriteLine("HIDDevice : not a report ({0})", line);
                    return null;
                }
            }
            return data;
        }

        protected virtual void Dispose(bool bDisposing)
        {
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
