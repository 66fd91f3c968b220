using System.IO;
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
        using (RunningProgram program = new RunningProgram(null, template: true))
        {
            RunningProgram.Window("SybeVan - Default profile");
            RunningProgram.Click("^OK$");
            program.WaitFor("startReceiveData");
            RunningProgram.Window("SybeVan 1.0.0 - Handset");

            string file = File.ReadAllText(program.UserProfiles);
            Assert.Contains("<DefaultProfile>DEFAULT</DefaultProfile>", file);
            Assert.Contains("<Profile ProcessName=\"DEFAULT\">", file);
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
            System.Threading.Thread.Sleep(1000);
            string[] windows = RunningProgram.XDo("search --onlyvisible --name \"SybeVan - Default profile\"").Split('\n');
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
            for (int i = 0; i < 30 && visible.Length > 0; i++, System.Threading.Thread.Sleep(100))
                visible = RunningProgram.XDo("search --onlyvisible --name \"SybeVan 1.0.0\"");
            Assert.Equal(string.Empty, visible);
        }
    }
}
