/*
 * Exercises the handset device manager and the key hook with a handset read from the file at
 * HandsetFile.Path, which each test creates, appends report lines to and sometimes deletes. Each
 * test connects a listener, either by hand inside the found event or through Connect, then appends
 * frames and takes the key strings one at a time with HandsetFile.Next.
 * EsyTouchHandsetDeviceManager is a single shared Instance, so a handler added in one test stays
 * on it until it is removed. The hook tests show that while a hook is installed, it alone receives
 * the keys.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using EsyTouchWin;
using EsyTouchWin.Hook;
using Xunit;

public class HandsetTests
{
    [Fact]
    public void FoundHandsetHandsKeysToListenersUntilUnplugged()
    {
        BlockingCollection<string> keys = new BlockingCollection<string>();
        ManualResetEventSlim removed = new ManualResetEventSlim();
        using (HandsetFile handset = new HandsetFile())
        {
            // As the main window does, the found handler itself starts reading.
            EsyTouchHandsetDeviceManager manager = EsyTouchHandsetDeviceManager.Instance;
            ManualResetEventSlim found = new ManualResetEventSlim();
            EsyTouchFoundEventHandler onFound = (s, e) =>
            {
                manager.setConnectionToOnDeviceRemoved((s2, e2) => removed.Set());
                manager.setCollectiveConnectionToOnKeyChangeEvent((s2, e2) => keys.Add(e2.esyTouchKeyPress.ToString()));
                manager.StartReceiveData();
                found.Set();
            };
            manager.OnEsyTouchFound += onFound;
            manager.FindEsyTouchHandset();
            Assert.True(found.Wait(8000), "handset not found");
            // The found handler is taken off again because the manager is shared. Left attached,
            // it would run again in any later test that finds a handset.
            manager.OnEsyTouchFound -= onFound;

            // One frame reporting two keys held together comes back as a single press, with the
            // key names joined by " . ".
            handset.Append("00 02 00 08 4B 00 00 00 00 11 03");
            Assert.Equal("A1 . B2", HandsetFile.Next(keys));

            // Deleting the file unplugs the handset here. The removed handler must fire within 5
            // seconds, and isConnected must then be false.
            System.IO.File.Delete(handset.Path);
            Assert.True(removed.Wait(5000));
            Assert.False(manager.isConnected);
        }
    }

    [Fact]
    public void RejectedFramesChangeNothingAndReadingGoesOn()
    {
        BlockingCollection<string> keys = new BlockingCollection<string>();
        using (HandsetFile handset = new HandsetFile())
        {
            handset.Connect(keys);
            handset.Append(HandsetFile.Report(EsyTouchKey.A2));
            handset.Append("00 07 00 08 4B 00 00 00 00 01 03");
            handset.Append("00 02 00 08 4B 00 00 00 00 01 05");
            handset.Append("00 02 00 08 4B 00 00 00 00 01");
            // A line that is not a report raises nothing at all. After the three repeated A2 keys,
            // the next item is already the NO_KEY of the following frame.
            handset.Append("not a report");
            handset.Append("00 02 00 08 4A 00 00 00 00 01 03");
            // Key values are flags. C3 | R_CLOCK goes out in one report and is read back as "C3 .
            // R_CLOCK".
            handset.Append(HandsetFile.Report(EsyTouchKey.C3 | EsyTouchKey.R_CLOCK));

            // No STX, ETX misplaced and a too short frame each repeat the frame before.
            Assert.Equal("A2", HandsetFile.Next(keys));
            Assert.Equal("A2", HandsetFile.Next(keys));
            Assert.Equal("A2", HandsetFile.Next(keys));
            Assert.Equal("A2", HandsetFile.Next(keys));
            // A frame whose key byte is not 'K' holds no key.
            Assert.Equal("NO_KEY", HandsetFile.Next(keys));
            Assert.Equal("C3 . R_CLOCK", HandsetFile.Next(keys));
        }
    }

    [Fact]
    public void InstalledHookTakesTheKeysAloneAndGivesThemBack()
    {
        BlockingCollection<string> shared = new BlockingCollection<string>();
        BlockingCollection<string> reports = new BlockingCollection<string>();
        BlockingCollection<EsyTouchKeyPress> presses = new BlockingCollection<EsyTouchKeyPress>();
        using (HandsetFile handset = new HandsetFile())
        {
            handset.Connect(shared);
            WinEsyTouchHook hook = new WinEsyTouchHook();
            hook.OnEsyTouchKeyChange += (s, e) => reports.Add(e.EsyTouchKeyPress.ToString());
            hook.OnCompleteEsyTouchKeyChange += (s, e) => presses.Add(e.EsyTouchKeyPress);
            hook.install();
            // A listener that comes while the hook holds the keys waits for them too.
            BlockingCollection<string> late = new BlockingCollection<string>();
            Assert.True(EsyTouchHandsetDeviceManager.Instance.setCollectiveConnectionToOnKeyChangeEvent((s, e) => late.Add(e.esyTouchKeyPress.ToString())));

            // Press sends 3 reports of A1 and then a NO_KEY report, as the four reports below
            // show. The hook raises every report, and it raises one complete press that counts 3.
            handset.Press(EsyTouchKey.A1, 3);
            EsyTouchKeyPress press = HandsetFile.Next(presses);
            Assert.Equal("A1", press.ToString());
            Assert.Equal(3u, press.SuccessivePress);
            Assert.Equal(new[] { "A1", "A1", "A1", "NO_KEY" }, new[] { HandsetFile.Next(reports), HandsetFile.Next(reports), HandsetFile.Next(reports), HandsetFile.Next(reports) });

            // Nothing reaches the manager's own listeners while the hook is installed. The shared
            // listener is checked later: B1 is its first item.
            Assert.Empty(late);

            // After unInstall, the same manager feeds both listeners again, and the hook's events
            // stay silent.
            hook.unInstall();
            handset.Append(HandsetFile.Report(EsyTouchKey.B1));
            Assert.Equal("B1", HandsetFile.Next(shared));
            Assert.Equal("B1", HandsetFile.Next(late));
            Assert.Empty(reports);
            Assert.Empty(late);
        }
    }

    [Fact]
    public void HookUninstalledAfterTheManagerIsDisposedLetsAHandsetBeReadAgain()
    {
        BlockingCollection<string> keys = new BlockingCollection<string>();
        using (HandsetFile handset = new HandsetFile())
        {
            EsyTouchHandsetDeviceManager manager = handset.Connect(new BlockingCollection<string>());
            WinEsyTouchHook hook = new WinEsyTouchHook();
            hook.install();
            // The case under test is disposing the manager while the hook is still installed and
            // only then uninstalling the hook. Connect must still find and read a handset
            // afterwards.
            manager.Dispose();
            hook.unInstall();

            handset.Connect(keys);
            handset.Append(HandsetFile.Report(EsyTouchKey.C2));
            Assert.Equal("C2", HandsetFile.Next(keys));
        }
    }
}
