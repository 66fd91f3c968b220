/*
 * Starts SybeVan.exe through RunningProgram and checks its first and later starts by driving its
 * windows with xdotool, reading its console lines and pressing keys on the handset file. Each test
 * owns one RunningProgram; its constructor returns only after the line that marks the start being
 * tested, and disposing it kills the program and removes its data folder. Windows are found by
 * title and clicked with the pointer.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using EsyTouchWin;
using Xunit;

/// <summary>
/// SybeVan.exe's first and later starts.
/// </summary>
public class StartTests
{
    [Fact]
    public void FirstStartMakesTheChosenTemplateTheDefaultProfile()
    {
        // With no user profiles, the constructor waits for the "XEsyTouchProfile" line before the
        // chooser is used.
        using (RunningProgram program = new RunningProgram(null, template: true))
        {
            RunningProgram.Window("SybeVan - Default profile");
            RunningProgram.Click("^OK$");
            // Only once "startReceiveData" has been printed is the chosen default written to
            // UserProfiles, so the file is read after it.
            program.WaitFor("startReceiveData");
            RunningProgram.Window("SybeVan 1.0.0 - Handset");

            string file = File.ReadAllText(program.UserProfiles);
            Assert.Contains("<DefaultProfile>DEFAULT</DefaultProfile>", file);
            Assert.Contains("<Profile ProcessName=\"DEFAULT\">", file);
            // A1 gets Control+C only through the copied template's actions, which shows that the
            // template became the default profile.
            program.Handset.Press(EsyTouchKey.A1, 2);
            program.WaitFor("WinHook.simulate : ControlKey + C");

            RunningProgram.Click("^&Quit$");
            Assert.True(program.HasExited);
        }
    }

    [Fact]
    public void WithNoTemplateTheChooserWarnsAndTheDefaultProfileStartsEmpty()
    {
        using (RunningProgram program = new RunningProgram(null))
        {
            // The warning takes the chooser's title; it is the last window made with it.
            RunningProgram.Window("SybeVan - Default profile");
            // The warning can appear after the chooser is found; the pause lets it be made before
            // the search.
            System.Threading.Thread.Sleep(1000);
            string[] windows = RunningProgram.XDo("search --onlyvisible --name \"SybeVan - Default profile\"").Split('\n');
            // Window ids are compared as numbers, taking the highest as the last made.
            RunningProgram.XDo("windowfocus " + System.Linq.Enumerable.Max(windows, w => long.Parse(w)));
            RunningProgram.XDo("key Return");
            program.WaitFor("startReceiveData");
            string file = File.ReadAllText(program.UserProfiles);
            Assert.Contains("<DefaultProfile>DEFAULT</DefaultProfile>", file);
            Assert.DoesNotContain("EsyTouchActionList", file);
        }
    }

    [Fact]
    public void LaterHiddenStartOpensOnTheStoredDefaultWithNoWindow()
    {
        string profiles = ProfileXml.File(ProfileXml.Profile("DEFAULT", 1,
            ProfileXml.List(EsyTouchKey.B2, false, "Save", ProfileXml.Keyboard("Save", 0, "ControlKey", "S"))));
        using (RunningProgram program = new RunningProgram(profiles, arguments: "-Hide"))
        {
            program.Handset.Press(EsyTouchKey.B2, 2);
            program.WaitFor("WinHook.simulate : ControlKey + S");
            // The main window is not shown; the tray balloon may be.
            string visible = "?";
            // visible starts as "?" so the loop searches at least once; it stops when no window
            // matches or after 30 searches about 3 seconds apart in total.
            for (int i = 0; i < 30 && visible.Length > 0; i++, System.Threading.Thread.Sleep(100))
                visible = RunningProgram.XDo("search --onlyvisible --name \"SybeVan 1.0.0\"");
            Assert.Equal(string.Empty, visible);
        }
    }

    /// <summary>
    /// One DEFAULT profile whose B2 list sends Control+S, so a working copy is shown by the
    /// "ControlKey + S" line.
    /// </summary>
    private static readonly string SaveOnB2 = ProfileXml.File(ProfileXml.Profile("DEFAULT", 1,
        ProfileXml.List(EsyTouchKey.B2, false, "Save", ProfileXml.Keyboard("Save", 0, "ControlKey", "S"))));

    private static string[] Visible(string name)
    {
        // With no match xdotool prints nothing and the array holds one empty string, so callers
        // skip empty entries.
        return RunningProgram.XDo("search --onlyvisible --name \"" + name + "\"").Split('\n');
    }

    [Fact]
    public void SecondCopyFromTheStartCommandIsRefusedWhileTheFirstRuns()
    {
        using (RunningProgram first = new RunningProgram(SaveOnB2, script: true))
        {
            // Message boxes of the tests run in this process may still show: the warning "SybeVan
            // is already running." is the one whose OK button was not there before.
            string[] before = Visible("^OK$");
            // The second copy gets the same data folder and handset, and its output joins the
            // first's lines.
            Process second = first.Start("-Test");
            try
            {
                string ok = null;
                // Polls up to 100 times, 100 ms apart, for an OK button that was not in before.
                for (int i = 0; i < 100 && ok == null; i++, Thread.Sleep(100))
                    ok = Visible("^OK$").Except(before).FirstOrDefault(window => window.Length > 0);
                RunningProgram.XDo("mousemove --window " + ok + " 5 5 click 1");
                Assert.True(second.WaitForExit(5000));
                // The first copy must still serve the handset after the second has gone.
                first.Handset.Press(EsyTouchKey.B2, 2);
                first.WaitFor("WinHook.simulate : ControlKey + S");
            }
            finally
            {
                if (!second.HasExited) second.Kill();
            }
        }
    }

    /// <summary>
    /// Right-clicks the icon at the right end of the tray's panel and clicks an item of its menu
    /// (Restore, Quit), which opens above the pointer, the last item at the bottom.
    /// </summary>
    private static void TrayMenu(string panel, int itemsAboveTheLast)
    {
        RunningProgram.XDo("mousemove --window " + panel + " 187 16 click 3");
        Thread.Sleep(1000);
        // From the icon the pointer moves 70 pixels left and up 12 pixels plus 22 per item above
        // the last: 34 up for Restore, 12 up for Quit.
        RunningProgram.XDo("mousemove_relative -- -70 " + (-12 - 22 * itemsAboveTheLast) + " click 1");
        Thread.Sleep(1500);
    }

    [Fact]
    public void QuitFromTheTrayMenuEndsTheProgram()
    {
        // The panel is 200 by 32 pixels, so the point 187,16 is at its right end halfway down.
        using (Process trayer = Process.Start("trayer", "--edge bottom --align right --widthtype pixel --width 200 --heighttype pixel --height 32"))
        {
            try
            {
                string panel = RunningProgram.Window("^panel$");
                using (RunningProgram program = new RunningProgram(SaveOnB2, arguments: "-Hide", script: true))
                {
                    // Under Mono the icon takes no notice of the first click it gets.
                    RunningProgram.XDo("mousemove --window " + panel + " 187 16 click 1");
                    Thread.Sleep(1000);
                    TrayMenu(panel, 1);
                    // Closing the main window must leave the program running, so the second
                    // Restore must find the window again.
                    RunningProgram.CloseWindow("SybeVan 1.0.0 - Handset");
                    TrayMenu(panel, 1);
                    RunningProgram.Window("SybeVan 1.0.0 - Handset");
                    TrayMenu(panel, 0);
                    Assert.True(program.HasExited);
                }
            }
            finally
            {
                if (!trayer.HasExited) trayer.Kill();
            }
        }
    }
}
