using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

/// <summary>
/// SybeVan.exe started under Mono as a user starts it (-Test), or with the README's start command,
/// with its data folder in a temporary XDG_CONFIG_HOME, the handset stand-in's file and its console
/// output read line by line.
/// </summary>
public sealed class RunningProgram : IDisposable
{
    public readonly string Config = Path.Combine(Path.GetTempPath(), "sybevan-" + Guid.NewGuid().ToString("N"));
    public readonly HandsetFile Handset = new HandsetFile();
    private Process process;
    private readonly bool script;
    private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public readonly List<string> Output = new List<string>();

    public string UserProfiles
    {
        get { return Path.Combine(Config, "Elmevia", "SybeVan", "data", "UserProfiles.aml2"); }
    }

    public static string RepoFile(string relative)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "SybeVan"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, relative);
    }

    /// <summary>
    /// With no user profiles the program starts as on its first start, with the template list
    /// when asked; with the handset unplugged it starts looking for it.
    /// </summary>
    public RunningProgram(string userProfiles, bool template = false, bool plugged = true, string arguments = "-Test", bool script = false)
    {
        this.script = script;
        string language = Path.Combine(Config, "Elmevia", "SybeVan", "data", "language");
        Directory.CreateDirectory(language);
        File.Copy(RepoFile("SybeVan/data/language/SybeVan.lang"), Path.Combine(language, "SybeVan.lang"));
        if (template)
            File.Copy(RepoFile("SybeVan/data/DefaultProfileList.aml2"), Path.Combine(Config, "Elmevia", "SybeVan", "data", "DefaultProfileList.aml2"));
        if (userProfiles != null)
            File.WriteAllText(UserProfiles, userProfiles);
        if (!plugged)
            File.Delete(Handset.Path);

        process = Start(arguments);
        WaitFor(userProfiles == null ? "XEsyTouchProfile" : plugged ? "startReceiveData" : "FindEsyTouchHandset");
    }

    /// <summary>
    /// Starts a copy of the program with this data folder and handset; its output joins the others'.
    /// </summary>
    public Process Start(string arguments)
    {
        ProcessStartInfo start = script
            ? new ProcessStartInfo("bash", "\"" + RepoFile("SybeVan/start.sh") + "\" " + arguments)
            : new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SybeVan.exe") + "\" " + arguments);
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.EnvironmentVariables["XDG_CONFIG_HOME"] = Config;
        start.EnvironmentVariables["ESYTOUCH_HID"] = Handset.Path;
        Process started = Process.Start(start);
        started.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        started.ErrorDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        started.BeginOutputReadLine();
        started.BeginErrorReadLine();
        return started;
    }

    /// <summary>
    /// The next output line holding the text; the lines read on the way are kept in Output.
    /// </summary>
    public string WaitFor(string text, int milliseconds = 15000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        string line;
        while (lines.TryTake(out line, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
        {
            Output.Add(line);
            if (line.Contains(text)) return line;
            if (line.Contains("FATAL UNHANDLED EXCEPTION")) break;
        }
        throw new Xunit.Sdk.XunitException("no line with \"" + text + "\" in:\n" + string.Join("\n", Output));
    }

    /// <summary>
    /// The lines printed from now until the given time has passed.
    /// </summary>
    public List<string> Drain(int milliseconds)
    {
        List<string> read = new List<string>();
        string line;
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (lines.TryTake(out line, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
        {
            Output.Add(line);
            read.Add(line);
        }
        return read;
    }

    public bool HasExited
    {
        get { return process.WaitForExit(5000); }
    }

    /// <summary>
    /// Runs xdotool and gives what it prints.
    /// </summary>
    public static string XDo(string arguments)
    {
        ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments);
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process xdotool = Process.Start(start))
        {
            string output = xdotool.StandardOutput.ReadToEnd();
            xdotool.WaitForExit();
            return output.Trim();
        }
    }

    /// <summary>
    /// The last visible window with this name (a form's title or a control's text), waited for.
    /// </summary>
    public static string Window(string name)
    {
        for (int i = 0; i < 100; i++)
        {
            string[] found = XDo("search --onlyvisible --name \"" + name + "\"").Split('\n');
            if (found[found.Length - 1].Length > 0) return found[found.Length - 1];
            Thread.Sleep(100);
        }
        throw new Xunit.Sdk.XunitException("no window " + name);
    }

    public static void Click(string name)
    {
        XDo("mousemove --window " + Window(name) + " 5 5 click 1");
        Thread.Sleep(700);
    }

    public static void Keys(string windowName, string keys)
    {
        XDo("windowfocus " + Window(windowName));
        Thread.Sleep(200);
        XDo("key " + keys);
        Thread.Sleep(700);
    }

    [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
    [DllImport("libX11.so.6")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref ClientMessage message);
    [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);

    [StructLayout(LayoutKind.Sequential, Size = 192)]
    private struct ClientMessage
    {
        public int type;
        public IntPtr serial;
        public bool sendEvent;
        public IntPtr display;
        public IntPtr window;
        public IntPtr messageType;
        public int format;
        public IntPtr data0, data1, data2, data3, data4;
    }

    /// <summary>
    /// Asks a window to close as a window manager does when the user closes it.
    /// </summary>
    public static void CloseWindow(string name)
    {
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        ClientMessage message = new ClientMessage();
        message.type = 33;
        message.window = new IntPtr(long.Parse(Window(name)));
        message.messageType = XInternAtom(display, "WM_PROTOCOLS", false);
        message.format = 32;
        message.data0 = XInternAtom(display, "WM_DELETE_WINDOW", false);
        XSendEvent(display, message.window, false, IntPtr.Zero, ref message);
        XCloseDisplay(display);
        Thread.Sleep(700);
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        Handset.Dispose();
        Directory.Delete(Config, true);
    }
}
