using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using EsyTouchWin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The handset stand-in's file, made for one test and deleted (unplugged) at its end.
/// </summary>
public sealed class HandsetFile : IDisposable
{
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "handset-" + Guid.NewGuid().ToString("N"));

    public HandsetFile()
    {
        File.WriteAllText(Path, string.Empty);
        Environment.SetEnvironmentVariable("ESYTOUCH_HID", Path);
    }

    public static string Report(uint keys)
    {
        return string.Format("00 02 00 08 4B 00 {0:X2} {1:X2} {2:X2} {3:X2} 03",
            (keys >> 24) & 0xFF, (keys >> 16) & 0xFF, (keys >> 8) & 0xFF, keys & 0xFF);
    }

    public void Append(string line)
    {
        File.AppendAllText(Path, line + "\n");
        Thread.Sleep(60);
    }

    /// <summary>
    /// Holds the keys for a number of reports, then lets them all go.
    /// </summary>
    public void Press(uint keys, int reports)
    {
        string lines = string.Empty;
        for (int i = 0; i < reports; i++) lines += Report(keys) + "\n";
        File.AppendAllText(Path, lines + Report(EsyTouchKey.NO_KEY) + "\n");
        Thread.Sleep(60);
    }

    /// <summary>
    /// Finds the handset through the manager and starts reading, with a shared key listener.
    /// </summary>
    public EsyTouchHandsetDeviceManager Connect(BlockingCollection<string> sharedKeys)
    {
        EsyTouchHandsetDeviceManager manager = EsyTouchHandsetDeviceManager.Instance;
        ManualResetEventSlim found = new ManualResetEventSlim();
        EsyTouchFoundEventHandler onFound = (s, e) => found.Set();
        manager.OnEsyTouchFound += onFound;
        manager.FindEsyTouchHandset();
        Assert.True(found.Wait(8000), "handset not found");
        manager.OnEsyTouchFound -= onFound;
        Assert.True(manager.setCollectiveConnectionToOnKeyChangeEvent((s, e) => sharedKeys.Add(e.esyTouchKeyPress.ToString())));
        manager.StartReceiveData();
        return manager;
    }

    public static T Next<T>(BlockingCollection<T> items)
    {
        T item;
        Assert.True(items.TryTake(out item, 5000), "nothing came");
        return item;
    }

    public void Dispose()
    {
        File.Delete(Path);
        for (int i = 0; i < 100 && EsyTouchHandsetDeviceManager.Instance.isConnected; i++) Thread.Sleep(50);
    }
}
