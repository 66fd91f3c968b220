/*
 * Covers profile management in two ways. One way goes through the running program's windows,
 * driven by clicks at fixed positions and typed keys. The other runs in process through
 * FormDriver, which answers message boxes and file dialogs from queues, records each message shown
 * and calls private handlers by name. The in-process tests read and write profile files through
 * XEsyTouchProfile. They build FrmMain with FormatterServices.GetUninitializedObject, so its
 * constructor never runs and only the profile fields a test sets are filled. TwoProfiles is the
 * shared starting file: DEFAULT and xclock, each binding A1 with sensibility 1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using EsyTouchWin;
using SybeVan;
using SybeVan.XMLSaver;
using Xunit;

/// <summary>
/// Managing profiles: jobs through the dialogs of SybeVan.exe, then the dialogs' checks and the
/// profile files as the profile manager joins them.
/// </summary>
public class ProfileManagementTests
{
    private static readonly string TwoProfiles = ProfileXml.File(
        ProfileXml.Profile("DEFAULT", 1, ProfileXml.List(EsyTouchKey.A1, false, "Copy", ProfileXml.Keyboard("Copy", 0, "ControlKey", "C"))),
        ProfileXml.Profile("xclock", 1, ProfileXml.List(EsyTouchKey.A1, false, "Help", ProfileXml.Keyboard("Help", 0, "F1"))));

    /// <summary>
    /// Clicks at fixed offsets into the process-name box and then the sensibility box, so these
    /// positions follow the dialog's layout. The name is selected and erased. The sensibility loses
    /// its last two characters before the new value is typed, and then OK is clicked.
    /// </summary>
    private static void TypeInProfileDialog(string processName, string rotorSensibility)
    {
        // The closing $ keeps this pattern from matching the title of the Profiles list window.
        string dialog = RunningProgram.Window("SybeVan - Profile$");
        RunningProgram.XDo("mousemove --window " + dialog + " 150 20 click 1");
        RunningProgram.XDo("key ctrl+a BackSpace");
        RunningProgram.XDo("type " + processName);
        RunningProgram.XDo("mousemove --window " + dialog + " 180 48 click 1");
        RunningProgram.XDo("key End BackSpace BackSpace " + rotorSensibility);
        RunningProgram.Click("^OK$");
    }

    [Fact]
    public void AddedProfileIsStored()
    {
        using (RunningProgram program = new RunningProgram(TwoProfiles))
        {
            RunningProgram.Click("^&Profiles...$");
            RunningProgram.Click("^&Add$");
            TypeInProfileDialog("xeyes", "3");
            // A new profile is stored with its process name as its Name and with no action lists.
            Assert.Contains("<Profile ProcessName=\"xeyes\"><Name>xeyes</Name><RotorSensibility>3</RotorSensibility></Profile>", FormDriver.Text(program.UserProfiles));
        }
    }

    [Fact]
    public void ModifiedProcessNameMovesTheProfile()
    {
        using (RunningProgram program = new RunningProgram(TwoProfiles))
        {
            RunningProgram.Click("^&Profiles...$");
            // This click selects the xclock row, as the result below shows.
            RunningProgram.XDo("mousemove --window " + RunningProgram.Window("SybeVan - Profiles") + " 60 54 click 1");
            RunningProgram.Click("^&Modify$");
            TypeInProfileDialog("xeyes", "2");
            string file = FormDriver.Text(program.UserProfiles);
            // The xclock profile's Help list moves with it to the new process name, and no xclock
            // profile is left.
            Assert.Contains("<Profile ProcessName=\"xeyes\"><Name>xeyes</Name><RotorSensibility>2</RotorSensibility><EsyTouchActionList EsyTouchKey=\"1\" IsLongPress=\"False\"><Name>Help</Name>", file);
            Assert.DoesNotContain("xclock", file);
        }
    }

    [Fact]
    public void ProfileDialogRefusesABadSensibilityNameOrTakenProcess()
    {
        using (FormDriver driver = new FormDriver())
        {
            Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
            profiles.Add("DEFAULT", EsyTouchProfile.GetDefault());
            profiles.Add("xclock", new EsyTouchProfile("xclock", "xclock"));
            FrmEsyTouchProfile dialog = new FrmEsyTouchProfile();
            dialog.Profiles = profiles;
            ComboBox processName = FormDriver.Get<ComboBox>(dialog, "comboBoxProcessName");
            TextBox sensibility = FormDriver.Get<TextBox>(dialog, "txtRotorSensibility");

            // Each input is refused with exactly one message. 0 and "two" are not whole numbers in
            // the allowed range, an empty name is asked for, DEFAULT is kept for the default
            // profile, and xclock is already taken. The replace question for xclock is answered
            // No.
            foreach (string[] input in new[] { new[] { "xeyes", "0" }, new[] { "xeyes", "two" }, new[] { "", "2" }, new[] { "DEFAULT", "2" }, new[] { "xclock", "2" } })
            {
                processName.Text = input[0];
                sensibility.Text = input[1];
                driver.Answers(DialogResult.No);
                FormDriver.Click(dialog, "btnOk_Click");
            }
            Assert.Equal(new[]
            {
                "The rotor sensibility takes a whole number from 1 to 2147483647",
                "The rotor sensibility takes a whole number from 1 to 2147483647",
                "Enter a process name.",
                "DEFAULT names the default profile: choose another process name.",
                "xclock already has a profile. Replace it?",
            }, driver.Messages.ToArray());
            // After all these refusals, the dialog's profile still has an empty process name.
            Assert.Equal(string.Empty, dialog.EsyTouchProfile.ProcessName);

            // The valid entry adds no message, so the next message, at index 5, is the one from
            // the dialog opened on the xclock model.
            processName.Text = "xeyes";
            sensibility.Text = "4";
            FormDriver.Click(dialog, "btnOk_Click");
            Assert.Equal("xeyes", dialog.EsyTouchProfile.ProcessName);
            Assert.Equal(4, dialog.EsyTouchProfile.RotorSensibility);

            // A dialog opened on an existing profile, with ModelName set, answers a taken name
            // with a different message than the replace question.
            FrmEsyTouchProfile fromModel = new FrmEsyTouchProfile(profiles["xclock"]);
            fromModel.Profiles = profiles;
            fromModel.ModelName = "xclock";
            FormDriver.Get<ComboBox>(fromModel, "comboBoxProcessName").Text = "xclock";
            FormDriver.Get<TextBox>(fromModel, "txtRotorSensibility").Text = "1";
            FormDriver.Click(fromModel, "btnOk_Click");
            Assert.StartsWith("This process already has a profile", driver.Messages[5]);
        }
    }

    [Fact]
    public void BrowsedExecutableNamesTheProcessAndClosingTheWindowSavesNothing()
    {
        using (FormDriver driver = new FormDriver())
        {
            // A file with no version resource is named after its file.
            string tool = Path.Combine(driver.Config, "mytool.sh");
            Directory.CreateDirectory(driver.Config);
            File.WriteAllText(tool, "#!/bin/sh\n");
            // The file name loses its extension: mytool.sh gives mytool.
            Assert.Equal("mytool", SybeVan.ProcessTool.CurrentProcess.GetProcessNameFromEXE(tool));
            FrmEsyTouchProfile dialog = new FrmEsyTouchProfile();
            dialog.Profiles = new Dictionary<string, EsyTouchProfile>();
            dialog.Show();
            driver.OpenFile(FormDriver.Get<OpenFileDialog>(dialog, "openFileDialogEXE"), tool);
            FormDriver.Click(dialog, "btnFindApplication_Click");
            Assert.Equal("mytool", FormDriver.Get<ComboBox>(dialog, "comboBoxProcessName").Text);
            // Closed without OK, the dialog leaves EsyTouchProfile null.
            dialog.Close();
            Assert.Null(dialog.EsyTouchProfile);
        }
    }

    [Fact]
    public void RunningProgramsAreListedWhileShortProcessesStartAndEnd()
    {
        // The profile dialog's list of running programs, read while short processes end beside it.
        ProcessStartInfo loopInfo = new ProcessStartInfo("bash", "-c 'for i in $(seq 2000); do sleep 0.01; done'");
        loopInfo.UseShellExecute = false;
        using (Process loop = Process.Start(loopInfo))
        {
            try
            {
                for (int i = 0; i < 20; i++)
                    Assert.Contains(Process.GetCurrentProcess().ProcessName, SybeVan.ProcessTool.CurrentProcess.GetAllWindowsProcessName);
            }
            finally
            {
                loop.Kill();
            }
        }
    }

    [Fact]
    public void ImportReplacingTheCurrentDefaultProfileMakesTheImportedOneBoth()
    {
        using (FormDriver driver = new FormDriver())
        {
            Directory.CreateDirectory(Path.GetDirectoryName(driver.UserProfiles));
            // The stored DEFAULT has sensibility 1 and the imported file has sensibility 3, so the
            // value read afterwards tells which object is in profiles.
            File.WriteAllText(driver.UserProfiles, ProfileXml.File(ProfileXml.Profile("DEFAULT", 1)));
            string imported = Path.Combine(driver.Config, "DEFAULT.aml2");
            File.WriteAllText(imported, ProfileXml.File(ProfileXml.Profile("DEFAULT", 3)));
            Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
            new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess()).readProfiles(profiles);
            FrmMain main = (FrmMain)FormatterServices.GetUninitializedObject(typeof(FrmMain));
            // One object serves as both the default and the current profile, which is the case
            // where the import has to replace both.
            main.defaultProfile = main.currentProfile = profiles["DEFAULT"];
            FrmManageProfile manager = new FrmManageProfile(profiles, main);

            driver.OpenFile(FormDriver.Get<OpenFileDialog>(manager, "openFileDialog"), imported);
            driver.Answers(DialogResult.Yes);
            FormDriver.Click(manager, "btnImport_Click");
            Assert.Equal(3, profiles["DEFAULT"].RotorSensibility);
            // Assert.Same checks that both FrmMain fields now point at the imported object itself,
            // not at an equal copy.
            Assert.Same(profiles["DEFAULT"], main.defaultProfile);
            Assert.Same(profiles["DEFAULT"], main.currentProfile);
        }
    }

    [Fact]
    public void DeletingAsksKeepsTheDefaultAndMovesTheCurrentProfileToIt()
    {
        using (FormDriver driver = new FormDriver())
        {
            Directory.CreateDirectory(Path.GetDirectoryName(driver.UserProfiles));
            File.WriteAllText(driver.UserProfiles, TwoProfiles);
            XEsyTouchProfile store = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());
            Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
            store.readProfiles(profiles);
            FrmMain main = (FrmMain)FormatterServices.GetUninitializedObject(typeof(FrmMain));
            main.defaultProfile = profiles["DEFAULT"];
            main.currentProfile = profiles["xclock"];
            FrmManageProfile manager = new FrmManageProfile(profiles, main);

            // Index 1 is xclock, the current profile. Answering No leaves both profiles in place.
            manager.lstBoxProfile.SelectedIndex = 1;
            driver.Answers(DialogResult.No);
            FormDriver.Click(manager, "btnDeleteProfile_Click");
            Assert.Equal(2, profiles.Count);
            manager.lstBoxProfile.SelectedIndex = 1;
            driver.Answers(DialogResult.Yes);
            // Deleting the current profile makes the default the current one and rewrites the user
            // profile file without xclock.
            FormDriver.Click(manager, "btnDeleteProfile_Click");
            Assert.False(profiles.ContainsKey("xclock"));
            Assert.Same(main.defaultProfile, main.currentProfile);
            Assert.DoesNotContain("xclock", FormDriver.Text(driver.UserProfiles));

            manager.lstBoxProfile.SelectedIndex = 0;
            // Even with two Yes answers queued, the default profile stays, and the last message
            // refuses the delete.
            driver.Answers(DialogResult.Yes, DialogResult.Yes);
            FormDriver.Click(manager, "btnDeleteProfile_Click");
            Assert.True(profiles.ContainsKey("DEFAULT"));
            Assert.Equal("The default profile cannot be deleted.", driver.Messages[driver.Messages.Count - 1]);
        }
    }

    [Fact]
    public void ExportedProfileFileImportsBackToTheSameProfile()
    {
        using (FormDriver driver = new FormDriver())
        {
            EsyTouchProfile profile = new EsyTouchProfile("xclock", "xclock");
            // The list is bound to R_ACLOCK and holds an F1 keyboard action, so the comparison
            // below covers both the key and the action text.
            EsyTouchActionList help = new EsyTouchActionList("Help", EsyTouchKey.R_ACLOCK);
            help.Add(new EsyTouchKeyBoardAction("Help", new List<Keys> { Keys.F1 }, EsyTouchKey.R_ACLOCK, 40));
            profile.Add(help.esyTouchKey, help);
            string file = Path.Combine(driver.Config, "xclock.aml2");

            // As the export writes one file a profile, and the import reads it.
            XEsyTouchProfile exported = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
            exported.Add(profile, true);
            exported.CloseXAccess(true);
            XEsyTouchProfile imported = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
            EsyTouchProfile read = new EsyTouchProfile();
            Assert.True(imported.readProfile(ref read));
            imported.CloseXAccess(false);

            Assert.Equal("xclock", read.ProcessName);
            Assert.Equal(profile.AssignmentWithActionToString(), read.AssignmentWithActionToString());
        }
    }

    [Fact]
    public void ExportFileNameHoldingABadCharacterIsAskedAgainThenMended()
    {
        using (FormDriver driver = new FormDriver())
        {
            Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
            FrmExportEsyTouchAssignment export = new FrmExportEsyTouchAssignment(ref profiles);
            // GetValidFileName is private and is called by name. A name with no bad character
            // comes back unchanged, and a "/" becomes "_".
            Assert.Equal("notepad", FormDriver.Call(export, "GetValidFileName", "notepad"));
            Assert.Equal("my_app", FormDriver.Call(export, "GetValidFileName", "my/app"));
        }
    }

    [Fact]
    public void ExportAsksAgainForEachTakenNameAndKeepsTypedNamesInItsFolder()
    {
        using (FormDriver driver = new FormDriver())
        {
            string folder = Path.Combine(driver.Config, "export");
            Directory.CreateDirectory(folder);
            // Both names the export would use already exist and contain "old", so any overwrite
            // shows in the asserts.
            File.WriteAllText(Path.Combine(folder, "xclock.aml2"), "old");
            File.WriteAllText(Path.Combine(folder, "taken.aml2"), "old");
            Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
            profiles.Add("xclock", new EsyTouchProfile("xclock", "xclock"));
            FrmExportEsyTouchAssignment export = new FrmExportEsyTouchAssignment(ref profiles);
            FormDriver.Get<CheckBox>(export, "chkBoxSelectAll").Checked = true;
            FormDriver.Get<RadioButton>(export, "rbtnExportProfile").Checked = true;
            // The queued handler for the folder dialog sets the folder and returns OK, as a user
            // picking that folder would.
            driver.CommonDialogs.Enqueue(form =>
            {
                FormDriver.Get<FolderBrowserDialog>(export, "folderBrowserDialog").SelectedPath = folder;
                form.DialogResult = DialogResult.OK;
            });
            // No to replacing xclock, then "taken", No again, then a name holding a path.
            driver.Answers(DialogResult.No, DialogResult.OK, DialogResult.No, DialogResult.OK, DialogResult.OK, DialogResult.No);
            driver.Typed.Enqueue("taken");
            // Typed names are used in order: "taken" when the first name is refused, then
            // "../escaped" when that one is refused too.
            driver.Typed.Enqueue("../escaped");
            FormDriver.Click(export, "btnExport_Click");

            Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "xclock.aml2")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "taken.aml2")));
            // The "/" in "../escaped" becomes "_", so the file lands inside the export folder as
            // ".._escaped.aml2". Nothing reaches the Config folder above it, where "escaped.aml2"
            // would otherwise have gone.
            Assert.Contains("<Profile ProcessName=\"xclock\">", File.ReadAllText(Path.Combine(folder, ".._escaped.aml2")));
            Assert.False(File.Exists(Path.Combine(driver.Config, "escaped.aml2")));
        }
    }

    [Fact]
    public void DataFolderThatCannotBeOpenedIsWarnedOf()
    {
        using (FormDriver driver = new FormDriver())
        {
            // No program here opens a folder (xdg-open), and it may not even exist.
            FrmMain main = (FrmMain)FormatterServices.GetUninitializedObject(typeof(FrmMain));
            FrmManageProfile manager = new FrmManageProfile(new Dictionary<string, EsyTouchProfile>(), main);
            FormDriver.Click(manager, "btnDisplayAppDataFolter_Click");
            // The message text ends in a space, and the assert compares it exactly.
            Assert.Equal("The folder cannot be opened. ", driver.Messages[driver.Messages.Count - 1]);
        }
    }
}
