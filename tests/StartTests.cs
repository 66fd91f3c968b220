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
            RunningProgram.Click("^OK$");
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
            Assert.Equal(string.Empty, RunningProgram.XDo("search --onlyvisible --name \"^SybeVan\""));
        }
    }
}
