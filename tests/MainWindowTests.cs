/*
 * Runs the whole program through RunningProgram, presses handset keys into its handset file and
 * waits for its log lines, while desktop tools move focus, type into dialogs and look up windows.
 * Profiles writes the file every test starts from. It holds a DEFAULT profile with rotor
 * sensibility 2, with short and long A1 bindings, a B1 list mixing a click, a script, a pause and
 * a key, and a rotor binding. It also holds an xclock profile that binds A1 alone. Launched gives
 * each test its own temporary folder, so one test's marker file cannot make another test pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using EsyTouchWin;
using Xunit;

/// <summary>
/// The main window's handset jobs, run in SybeVan.exe started as a user starts it.
/// </summary>
public class MainWindowTests
{
    private static string Profiles(string launched)
    {
        // The script only appends a line to the launched file, so that file existing later proves
        // the load-file action ran. chmod makes the script executable first.
        string script = Path.Combine(Path.GetDirectoryName(launched), "launch.sh");
        File.WriteAllText(script, "#!/bin/sh\necho ran >> " + launched + "\n");
        Process.Start("chmod", "+x " + script).WaitForExit();
        return ProfileXml.File(
            ProfileXml.Profile("DEFAULT", 2,
                ProfileXml.List(EsyTouchKey.A1, false, "Copy", ProfileXml.Keyboard("Copy", 0, "ControlKey", "C")),
                ProfileXml.List(EsyTouchKey.A1, true, "Long copy", ProfileXml.Keyboard("Paste", 300, "ControlKey", "V")),
                ProfileXml.List(EsyTouchKey.B1, false, "Click, script, pause",
                    ProfileXml.Mouse("Click", 120, 45, "Left"), ProfileXml.LoadFile("Script", script),
                    ProfileXml.Pause("Pause", 5000000), ProfileXml.Keyboard("After", 0, "F5")),
                ProfileXml.List(EsyTouchKey.R_CLOCK, false, "Rotor", ProfileXml.Keyboard("Down", 0, "Down"))),
            ProfileXml.Profile("xclock", 1,
                ProfileXml.List(EsyTouchKey.A1, false, "Clock", ProfileXml.Keyboard("Help", 0, "F1"))));
    }

    private static string Launched()
    {
        // Returns a fresh folder per call. The returned file is not created here; only the script
        // creates it.
        string dir = Path.Combine(Path.GetTempPath(), "launched-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, "launched.txt");
    }

    [Fact]
    public void KeyPressRunsItsActionListInOrder()
    {
        string launched = Launched();
        using (RunningProgram program = new RunningProgram(Profiles(launched)))
        {
            program.Handset.Press(EsyTouchKey.A1, 3);
            program.WaitFor("WinHook.simulate : ControlKey + C (during 0 ms)");

            program.Handset.Press(EsyTouchKey.B1, 2);
            program.WaitFor("WinHook.simulateLeftClick : X = 120, Y = 45");
            program.WaitFor("WinHook.simulate : F5");
            // This is checked only after F5 is seen, so the script must have run before the list's
            // last key action.
            Assert.True(File.Exists(launched), "the file was not run before the keys");

            program.Handset.Press(EsyTouchKey.C3, 2);
            program.WaitFor("No action in defaulfProfile for C3");
            // A single report still counts as a short press and runs Ctrl+C again.
            program.Handset.Press(EsyTouchKey.A1, 1);
            program.WaitFor("WinHook.simulate : ControlKey + C");
        }
    }

    [Fact]
    public void LongPressRunsTheLongBindingAlone()
    {
        using (RunningProgram program = new RunningProgram(Profiles(Launched())))
        {
            // Twelve reports make a long press, so only the long A1 list runs, and the short
            // Ctrl+C list never does.
            program.Handset.Press(EsyTouchKey.A1, 12);
            program.WaitFor("WinHook.simulate : ControlKey + V (during 300 ms)");
            Assert.DoesNotContain(program.Output, line => line.Contains("ControlKey + C"));
        }
    }

    [Fact]
    public void RotorRunsOnceEveryTwiceItsSensibilityAndAnotherKeyStartsAgain()
    {
        using (RunningProgram program = new RunningProgram(Profiles(Launched())))
        {
            // With sensibility 2, the rotor action runs once every 4 rotor reports. Pressing C3
            // after 3 turns must start the count again.
            for (int i = 0; i < 3; i++) program.Handset.Press(EsyTouchKey.R_CLOCK, 1);
            program.Handset.Press(EsyTouchKey.C3, 1);
            program.WaitFor("No action in defaulfProfile for");
            Thread.Sleep(300);
            for (int i = 0; i < 3; i++) program.Handset.Press(EsyTouchKey.R_CLOCK, 1);
            // Without that restart, these 3 turns added to the first 3 would pass 4 and send Down
            // here.
            Assert.DoesNotContain(program.Drain(1000), line => line.Contains("WinHook.simulate : Down"));
            program.Handset.Press(EsyTouchKey.R_CLOCK, 1);
            program.WaitFor("WinHook.simulate : Down");
            // Four more turns reach the count again and send a second Down.
            for (int i = 0; i < 4; i++) program.Handset.Press(EsyTouchKey.R_CLOCK, 1);
            program.WaitFor("WinHook.simulate : Down");
        }
    }

    [Fact]
    public void ForegroundApplicationChoosesTheProfileWithDefaultBehindIt()
    {
        using (RunningProgram program = new RunningProgram(Profiles(Launched())))
        using (Process clock = Process.Start("xclock"))
        using (Process eyes = Process.Start("xeyes"))
        {
            try
            {
                // Focus moves to another program first, then to xclock.
                RunningProgram.XDo("windowfocus " + RunningProgram.Window("xeyes"));
                Thread.Sleep(600);
                RunningProgram.XDo("windowfocus " + RunningProgram.Window("xclock"));
                program.WaitFor("OnFocusChanged : last = xclock - XClock");
                RunningProgram.Window("xclock - XClock");

                program.Handset.Press(EsyTouchKey.A1, 2);
                program.WaitFor("WinHook.simulate : F1");
                // B1 has no binding in the xclock profile, so the DEFAULT list behind it runs its
                // click.
                program.Handset.Press(EsyTouchKey.B1, 2);
                program.WaitFor("WinHook.simulateLeftClick");
            }
            finally
            {
                // The programs are killed in finally so they never outlive a failing test.
                clock.Kill();
                eyes.Kill();
            }
        }
    }

    [Fact]
    public void QuickAssignmentAddsTheBindingAndLettingGoRunsNothing()
    {
        using (RunningProgram program = new RunningProgram(Profiles(Launched())))
        {
            // 25 reports pass the quick-assignment point, which opens the action dialog instead of
            // running a binding.
            program.Handset.Press(EsyTouchKey.A2, 25);
            // The action dialog asks for a handset key, then records the keyboard sequence.
            RunningProgram.Keys("SybeVan - Handset key", "Escape");
            RunningProgram.Keys("SybeVan - Keyboard sequence", "ctrl+v");
            RunningProgram.Keys("SybeVan - Keyboard sequence", "Return");
            RunningProgram.Keys("SybeVan - Action", "Return");
            RunningProgram.Click("^No$");
            RunningProgram.Click("^OK$");

            // The binding is stored in a profile for the program's own process, which is in front
            // while its dialogs are open. It is stored under key value 2 for A2.
            string file = File.ReadAllText(program.UserProfiles);
            Assert.Contains("<Profile ProcessName=\"SybeVan\">", file);
            Assert.Contains("<EsyTouchActionList EsyTouchKey=\"2\" IsLongPress=\"False\">", file);
            Assert.DoesNotContain(program.Drain(1000), line => line.Contains("WinHook.simulate"));
        }
    }

    [Fact]
    public void ClosingHidesTheWindowAndTheProgramKeepsRunning()
    {
        using (RunningProgram program = new RunningProgram(Profiles(Launched())))
        {
            RunningProgram.CloseWindow("SybeVan 1.0.0 - Handset");
            // An empty search result means no visible window carries that title any more.
            Assert.Equal(string.Empty, RunningProgram.XDo("search --onlyvisible --name \"SybeVan 1.0.0\""));
            program.Handset.Press(EsyTouchKey.A1, 2);
            program.WaitFor("WinHook.simulate : ControlKey + C");
        }
    }

    [Fact]
    public void ConnectionLabelFollowsTheHandset()
    {
        using (RunningProgram program = new RunningProgram(Profiles(Launched()), plugged: false))
        {
            RunningProgram.Window("Looking for the handset...");
            // Creating the empty handset file is enough for the program to connect, and it logs
            // this as startReceiveData. Deleting and recreating the file checks that both the
            // label and the connection come back after a removal.
            File.WriteAllText(program.Handset.Path, string.Empty);
            program.WaitFor("startReceiveData");
            RunningProgram.Window("Handset connected.");
            File.Delete(program.Handset.Path);
            RunningProgram.Window("Looking for the handset...");
            File.WriteAllText(program.Handset.Path, string.Empty);
            program.WaitFor("startReceiveData");
            RunningProgram.Window("Handset connected.");
        }
    }
}
