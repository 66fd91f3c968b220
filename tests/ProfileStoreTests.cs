/*
 * Writes and reads profile files directly with XEsyTouchProfile, over an access from
 * XAccessManager.GetXAccess, with each test using its own temporary path. Read opens a file,
 * collects every profile into a dictionary keyed by process name and closes the access again. The
 * tests then check the default-profile marker, the fields of each action type, and which files and
 * lists the reader turns away.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EsyTouchWin;
using SybeVan;
using SybeVan.XMLSaver;
using Xunit;

/// <summary>
/// The profile files, read and written through XEsyTouchProfile and XAccessManager.
/// </summary>
public class ProfileStoreTests
{
    public ProfileStoreTests()
    {
        // Set before each test so the globalization code finds the repository's language files.
        EsyGlobalization.WinFormGlobalizator.Path = RunningProgram.RepoFile("SybeVan/data/language");
    }

    private static string TempFile()
    {
        // A new folder name per call keeps tests apart. The folder is not created here, and tests
        // that write the file by hand create it first.
        return Path.Combine(Path.GetTempPath(), "profiles-" + Guid.NewGuid().ToString("N"), "UserProfiles.aml2");
    }

    private static Dictionary<string, EsyTouchProfile> Read(string file)
    {
        XEsyTouchProfile reader = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
        Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
        reader.readProfiles(profiles);
        reader.CloseXAccess(false);
        return profiles;
    }

    [Fact]
    public void TemplateIsStoredAsTheDefaultProfileAndReadBack()
    {
        Dictionary<string, EsyTouchProfile> templates = Read(RunningProgram.RepoFile("SybeVan/data/DefaultProfileList.aml2"));
        EsyTouchProfile chosen = new List<EsyTouchProfile>(templates.Values)[0];

        // As FrmMain.loadProfile stores the chosen template on a first start.
        string file = TempFile();
        XEsyTouchProfile user = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
        // NoProcessName is stored as "DEFAULT". That is the name the later reader reports and the
        // key the profile is read back under.
        chosen.ProcessName = EsyTouchProfile.NoProcessName;
        chosen.Name = EsyTouchProfile.NoProcessName;
        user.Add(chosen, false);
        user.SetDefaultProfile(chosen, true);
        user.CloseXAccess(false);

        XEsyTouchProfile later = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
        Assert.Equal("DEFAULT", later.GetDefaultProfile());
        later.CloseXAccess(false);
        EsyTouchProfile stored = Read(file)["DEFAULT"];
        // The chosen template holds four lists, with A1 among them bound to ControlKey and C.
        Assert.Equal(4, stored.Count);
        Assert.Equal("ControlKey . C", stored[EsyTouchKey.A1].AssignmentToString());
    }

    [Fact]
    public void EveryActionTypeIsWrittenAndReadBackEqual()
    {
        EsyTouchProfile profile = new EsyTouchProfile("notepad", "notepad");
        profile.RotorSensibility = 3;
        // The list's key is a long B3 press, and the read profile is looked up by that same press,
        // so the long flag has to survive the round trip.
        EsyTouchKeyPress longB3 = new EsyTouchKeyPress(EsyTouchKey.B3);
        longB3.IsLongPress = true;
        EsyTouchActionList list = new EsyTouchActionList("All", longB3);
        list.Add(new EsyTouchKeyBoardAction("Paste", new List<Keys> { Keys.ControlKey, Keys.V }, EsyTouchKey.NO_KEY, 250));
        list.Add(new EsyTouchMouseAction("Click", 12, 34, SybeVan.MouseButtons.DoubleRight));
        list.Add(new EsyTouchLoadFileAction("Open", "/tmp/file.txt"));
        list.Add(new EsyTouchPauseAction("Wait", TimeSpan.FromMilliseconds(1500)));
        profile.Add(list.esyTouchKey, list);

        string file = TempFile();
        XEsyTouchProfile writer = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
        writer.Add(profile, true);
        writer.CloseXAccess(false);

        EsyTouchProfile read = Read(file)["notepad"];
        Assert.Equal(3, read.RotorSensibility);
        EsyTouchActionList readList = read[longB3];
        Assert.True(readList.esyTouchKey.IsLongPress);
        Assert.Equal(list.AssignmentWithActionToString(), readList.AssignmentWithActionToString());
        Assert.Equal(250, ((EsyTouchKeyBoardAction)readList[0]).lstEvent[0].PressKeysDuring);
        EsyTouchMouseAction mouse = (EsyTouchMouseAction)readList[1];
        Assert.Equal(new System.Drawing.Point(12, 34), mouse.Point);
        Assert.Equal(SybeVan.MouseButtons.DoubleRight, mouse.MouseButton);
        Assert.Equal("/tmp/file.txt", ((EsyTouchLoadFileAction)readList[2]).CompletePathFile);
        Assert.Equal(TimeSpan.FromMilliseconds(1500), ((EsyTouchPauseAction)readList[3]).Timeout);
        // A pause built by createFromModel from the read one keeps the same 1500 ms timeout.
        Assert.Equal(TimeSpan.FromMilliseconds(1500), ((EsyTouchPauseAction)EsyTouchAction.createFromModel(readList[3])).Timeout);
    }

    [Fact]
    public void FileWithTheDefaultNameAndNoProfileIsNotRead()
    {
        string file = TempFile();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // A file with no profile in it makes both readProfiles and readProfile return false.
        File.WriteAllText(file, ProfileXml.File());
        XEsyTouchProfile reader = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
        Assert.False(reader.readProfiles(new Dictionary<string, EsyTouchProfile>()));
        EsyTouchProfile profile = new EsyTouchProfile();
        Assert.False(reader.readProfile(ref profile));
        reader.CloseXAccess(false);
    }

    [Fact]
    public void ListWithAnUnknownActionTypeOrAKeyThatIsNoNumberIsLeftOut()
    {
        string file = TempFile();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        string keyboard = ProfileXml.Keyboard("Copy", 0, "ControlKey", "C");
        File.WriteAllText(file, ProfileXml.File(ProfileXml.Profile("DEFAULT", 1,
            ProfileXml.List(EsyTouchKey.A1, false, "Good", keyboard),
            "<EsyTouchAction EsyTouchKey=\"2\" IsLongPress=\"False\"><EsyTouchActionType>7</EsyTouchActionType><Name>Bad type</Name></EsyTouchAction>",
            ProfileXml.List(EsyTouchKey.A3, false, "Bad key", keyboard).Replace("EsyTouchKey=\"4\"", "EsyTouchKey=\"A3\""))));

        EsyTouchProfile profile = Read(file)["DEFAULT"];
        // Of the three lists, only the good A1 one is kept.
        Assert.Single(profile);
        Assert.Equal("Good", profile[EsyTouchKey.A1].Name);
    }
}
