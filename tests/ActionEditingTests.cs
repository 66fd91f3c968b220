/*
 * Checks how bindings are edited, mostly by building the dialogs in the test process, setting
 * their controls and naming handlers and protected methods for FormDriver to call, then reading
 * the fields the dialogs fill. Answers lines up the replies to the message boxes a dialog shows,
 * in order, and Messages keeps their texts, so each test can tell how many questions were asked.
 * The storage tests follow the main window's order: take the old binding out of the profile and
 * the XML store before adding its replacement to both, since a key already stored is refused.
 * Copies made with makeNewFromModel are shown to be deep enough that editing them leaves the
 * stored binding untouched.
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
/// Editing action lists: the Add job through the dialogs of SybeVan.exe, then the dialogs'
/// results and the profile file as the main window joins them.
/// </summary>
public class ActionEditingTests
{
    /// <summary>
    /// The keys given form the action's only sequence, with a press duration of 0 ms, as the
    /// console output of the last test shows.
    /// </summary>
    private static EsyTouchKeyBoardAction Keyboard(string name, uint key, params Keys[] keys)
    {
        return new EsyTouchKeyBoardAction(name, new List<Keys>(keys), key);
    }

    /// <summary>
    /// The key is given separately to the list and to each action, so callers pass the same one to
    /// both.
    /// </summary>
    private static EsyTouchActionList List(string name, uint key, params EsyTouchAction[] actions)
    {
        EsyTouchActionList list = new EsyTouchActionList(name, key);
        list.AddRange(actions);
        return list;
    }

    /// <summary>
    /// A stored DEFAULT profile holding Copy on A1, as the main window holds it.
    /// </summary>
    private static EsyTouchProfile StoredDefault(XAccess access)
    {
        EsyTouchProfile profile = EsyTouchProfile.GetDefault();
        EsyTouchActionList copy = List("Copy", EsyTouchKey.A1, Keyboard("Copy", EsyTouchKey.A1, Keys.ControlKey, Keys.C));
        profile.Add(copy.esyTouchKey, copy);
        // Saved at once, so the file on disk holds the Copy binding before the test starts
        // changing it.
        new XEsyTouchProfile(access).Add(profile, true);
        return profile;
    }

    [Fact]
    public void AddAskedKeyThenActionsAndStoresTheBinding()
    {
        // The program starts from a file whose DEFAULT profile already binds Copy to A1, so C1 is
        // free for the new binding.
        string profiles = ProfileXml.File(ProfileXml.Profile("DEFAULT", 1,
            ProfileXml.List(EsyTouchKey.A1, false, "Copy", ProfileXml.Keyboard("Copy", 0, "ControlKey", "C"))));
        using (RunningProgram program = new RunningProgram(profiles))
        {
            // The first Add opens a new binding and asks its handset key; the second, inside that
            // dialog, adds an action, asks the key again and opens the keyboard recorder.
            RunningProgram.Click("^&Add$");
            PressInKeyDialog(program, EsyTouchKey.C1);
            RunningProgram.Click("^&Add$");
            PressInKeyDialog(program, EsyTouchKey.C1);
            RunningProgram.Keys("SybeVan - Keyboard sequence", "ctrl+x");
            RunningProgram.Keys("SybeVan - Keyboard sequence", "Return");
            // The first OK closes the action dialog, the second the binding dialog.
            RunningProgram.Click("^OK$");
            RunningProgram.Click("^OK$");

            // With no description typed, the stored name is built from the recorded keys; pressing
            // C1 afterwards shows the running program already uses the binding.
            Assert.Contains("<EsyTouchActionList EsyTouchKey=\"64\" IsLongPress=\"False\"><Name>ControlKey . X</Name>", FormDriver.Text(program.UserProfiles));
            program.Handset.Press(EsyTouchKey.C1, 2);
            program.WaitFor("WinHook.simulate : ControlKey + X");
        }
    }

    private static void PressInKeyDialog(RunningProgram program, uint key)
    {
        // The pauses let the dialog start listening before the press and let the press arrive
        // before Return accepts it.
        RunningProgram.Window("SybeVan - Handset key");
        System.Threading.Thread.Sleep(500);
        program.Handset.Press(key, 2);
        System.Threading.Thread.Sleep(500);
        RunningProgram.Keys("SybeVan - Handset key", "Return");
    }

    [Fact]
    public void ActionDialogBuildsTheKeyboardActionFromItsSequences()
    {
        using (new FormDriver())
        {
            EsyTouchKeyBoardAction edited = Keyboard("Old", EsyTouchKey.B2, Keys.F5);
            edited.lstEvent.Add(new KeysSequence(new List<Keys> { Keys.ControlKey, Keys.S }, 120));
            FrmEsyTouchAction dialog = new FrmEsyTouchAction(edited);
            ListBox sequences = FormDriver.Get<ListBox>(dialog, "lstBoxEsyTouchListAction");
            Assert.Equal(new object[] { "F5", "ControlKey . S" }, new List<object>(ItemsText(sequences)).ToArray());

            // Removing the item from the list box is enough: OK rebuilds lstEvent from the items,
            // which are the sequence objects themselves, as the kept 120 ms shows.
            sequences.Items.RemoveAt(0);
            FormDriver.Get<TextBox>(dialog, "txtBoxAxtionDescription").Text = "Save";
            FormDriver.Click(dialog, "btnOk_Click");

            EsyTouchKeyBoardAction result = Assert.IsType<EsyTouchKeyBoardAction>(dialog.esyTouchAction);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal("Save", result.Name);
            // The key is not edited in the dialog, so the action keeps B2.
            Assert.Equal("B2", result.esyTouchKey.ToString());
            Assert.Equal("ControlKey . S", result.AssignmentToString());
            Assert.Equal(120, result.lstEvent[0].PressKeysDuring);
        }
    }

    private static IEnumerable<string> ItemsText(ListBox list)
    {
        foreach (object item in list.Items) yield return list.GetItemText(item);
    }

    [Fact]
    public void ActionDialogKeepsTheTypeOfAnotherActionAndReachesItsSequenceHandlers()
    {
        using (FormDriver driver = new FormDriver())
        {
            EsyTouchMouseAction click = new EsyTouchMouseAction("Click", new System.Drawing.Point(5, 6), SybeVan.MouseButtons.Left, EsyTouchKey.A3);
            // A mouse action keeps its type and point through the dialog; only the description
            // changes.
            FrmEsyTouchAction dialog = new FrmEsyTouchAction(click);
            FormDriver.Get<TextBox>(dialog, "txtBoxAxtionDescription").Text = "Click there";
            FormDriver.Click(dialog, "btnOk_Click");
            EsyTouchMouseAction result = Assert.IsType<EsyTouchMouseAction>(dialog.esyTouchAction);
            Assert.Equal("Click there", result.Name);
            Assert.Equal(new System.Drawing.Point(5, 6), result.Point);

            FrmEsyTouchAction keyboard = new FrmEsyTouchAction(Keyboard("Help", EsyTouchKey.A3, Keys.F1));
            ListBox sequences = FormDriver.Get<ListBox>(keyboard, "lstBoxEsyTouchListAction");
            sequences.SelectedIndex = 0;
            // The first answer, No, keeps the sequence on the Delete key; the second, Yes, lets
            // the Delete button remove it, and both ask the same question.
            driver.Answers(DialogResult.No, DialogResult.Yes);
            FormDriver.Call(sequences, "OnKeyUp", new KeyEventArgs(Keys.Delete));
            Assert.Equal(1, sequences.Items.Count);
            FormDriver.Call(FormDriver.Get<Button>(keyboard, "btnDeleteEsyTouchAction"), "OnClick", EventArgs.Empty);
            Assert.Equal(0, sequences.Items.Count);
            Assert.Equal(new[] { "Delete the keyboard sequence \"F1\"?", "Delete the keyboard sequence \"F1\"?" }, driver.Messages.ToArray());
        }
    }

    [Fact]
    public void HandsetKeyDialogChangesTheKeyOnlyOnOk()
    {
        using (new FormDriver())
        {
            EsyTouchKeyPress key = new EsyTouchKeyPress(EsyTouchKey.B1);
            FrmEsyTouchKeySequence cancelled = new FrmEsyTouchKeySequence(key);
            FormDriver.Get<CheckBox>(cancelled, "chkBoxLongPress").Checked = true;
            FormDriver.Click(cancelled, "btnCancel_Click");
            // Cancel leaves both the dialog's result and the key passed in without the long press
            // ticked in the box.
            Assert.False(cancelled.newSequence.IsLongPress);
            Assert.False(key.IsLongPress);

            FrmEsyTouchKeySequence accepted = new FrmEsyTouchKeySequence(key);
            FormDriver.Get<CheckBox>(accepted, "chkBoxLongPress").Checked = true;
            FormDriver.Click(accepted, "btnOk_Click");
            Assert.Equal("Long . B1", accepted.newSequence.ToString());

            FrmEsyTouchKeySequence tickedFirst = new FrmEsyTouchKeySequence(key);
            FormDriver.Get<CheckBox>(tickedFirst, "chkBoxLongPress").Checked = true;
            // Feeds the dialog a completed key as the handset would; the box ticked before it
            // still applies, so the long press is read at OK, not lost when the key changes.
            FormDriver.Call(tickedFirst, "OnCompleteEsyTouchKeyChange", null, new CompleteEsyTouchKeySequenceEventArgs(new EsyTouchKeyPress(EsyTouchKey.C1)));
            FormDriver.Click(tickedFirst, "btnOk_Click");
            Assert.Equal("Long . C1", tickedFirst.newSequence.ToString());
        }
    }

    [Fact]
    public void KeyChangedInAModifiedActionThenCancelledLeavesTheAction()
    {
        using (new FormDriver())
        {
            EsyTouchKeyBoardAction help = Keyboard("Help", EsyTouchKey.A3, Keys.F1);
            FrmEsyTouchActionList dialog = new FrmEsyTouchActionList(List("Help", EsyTouchKey.A3, help), EsyTouchProfile.GetDefault());
            FormDriver.Get<ListBox>(dialog, "lstBoxEsyTouchListAction").SelectedIndex = 0;
            // In the action dialog that Modify opens: the key dialog takes B3, then Cancel.
            bool keyAsked = false;
            string keyShown = null;
            // A form timer ticks inside the message loop of whichever modal dialog is open, so it
            // can answer the dialogs that Modify opens and blocks on.
            Timer steps = new Timer();
            steps.Interval = 100;
            steps.Tick += (s, e) =>
            {
                // The open forms are copied first, because dialogs opened or closed during the
                // loop would change Application.OpenForms.
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (form is FrmEsyTouchKeySequence && form.Visible)
                    {
                        FormDriver.Call(form, "OnCompleteEsyTouchKeyChange", null, new CompleteEsyTouchKeySequenceEventArgs(new EsyTouchKeyPress(EsyTouchKey.B3)));
                        FormDriver.Click(form, "btnOk_Click");
                    }
                    else if (form is FrmEsyTouchAction && form.Visible && !keyAsked)
                    {
                        // keyAsked keeps the action dialog from being driven again on later ticks
                        // while it is still visible.
                        keyAsked = true;
                        Form action = form;
                        // Posted, so that the steps go on while the key dialog is open.
                        action.BeginInvoke((MethodInvoker)(() =>
                        {
                            FormDriver.Click(action, "btnDetailEsyTouchKeySequence_Click");
                            keyShown = FormDriver.Get<TextBox>(action, "txtBoxAxtionEsyTouchKey").Text;
                            FormDriver.Click(action, "btnCancel_Click");
                            // Setting DialogResult ends the modal loop of the action dialog, so
                            // Modify's call returns.
                            action.DialogResult = DialogResult.Cancel;
                        }));
                    }
                }
            };
            steps.Start();
            FormDriver.Click(dialog, "btnModifyEsyTouchAction_Click");
            steps.Dispose();
            // The dialog showed B3, yet after Cancel the list still holds the same action object
            // with key A3, so the edit was made on a copy.
            Assert.Equal("B3", keyShown);
            Assert.Equal("A3", help.esyTouchKey.ToString());
            Assert.Same(help, dialog.esyTouchActionList[0]);
        }
    }

    [Fact]
    public void DescriptionIsMadeFromTheActionsUnlessTheUserKeepsHis()
    {
        using (FormDriver driver = new FormDriver())
        {
            EsyTouchActionList list = List(string.Empty, EsyTouchKey.A2,
                Keyboard("Copy", EsyTouchKey.A2, Keys.ControlKey, Keys.C), Keyboard("Refresh", EsyTouchKey.A2, Keys.F5));
            FrmEsyTouchActionList dialog = new FrmEsyTouchActionList(list, EsyTouchProfile.GetDefault());
            // With an empty name, OK builds it from the actions' sequences joined by a comma.
            FormDriver.Click(dialog, "btnOk_Click");
            Assert.Equal("ControlKey . C, F5", dialog.esyTouchActionList.Name);

            FormDriver.Get<TextBox>(dialog, "txtBoxAxtionDescription").Text = "Mine";
            list.Add(Keyboard("Close", EsyTouchKey.A2, Keys.Escape));
            FormDriver.Get<ListBox>(dialog, "lstBoxEsyTouchListAction").Items.Add(list[2]);
            // The item was added straight to the list box, bypassing the dialog's buttons, so the
            // private modified flag is set by reflection to make OK ask about the description.
            typeof(FrmEsyTouchActionList).GetField("IsActionListModified", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, true);
            driver.Answers(DialogResult.No);
            FormDriver.Click(dialog, "btnOk_Click");
            Assert.Equal("Mine", dialog.esyTouchActionList.Name);
            // The first OK asked nothing, so the one recorded message is the question answered No,
            // which keeps Mine.
            Assert.Single(driver.Messages);
        }
    }

    [Fact]
    public void TakenKeyIsReplacedOnlyOnceTheOldBindingIsRemoved()
    {
        using (FormDriver driver = new FormDriver())
        {
            XAccess access = XAccessManager.GetXAccess(driver.UserProfiles);
            EsyTouchProfile profile = StoredDefault(access);
            XEsyTouchActionList store = new XEsyTouchActionList(access);
            EsyTouchActionList paste = List("Paste", EsyTouchKey.A1, Keyboard("Paste", EsyTouchKey.A1, Keys.ControlKey, Keys.V));

            // A1 is taken by Copy, so the store refuses the new binding.
            Assert.False(store.Add(profile, paste, true));
            // As the main window replaces a binding once the user agrees.
            profile.Remove(paste.esyTouchKey);
            // A list with Copy's name and key but no actions is enough for Remove to find the
            // stored binding.
            Assert.True(store.Remove(profile, List("Copy", EsyTouchKey.A1), true));
            profile.Add(paste.esyTouchKey, paste);
            Assert.True(store.Add(profile, paste, true));

            string file = FormDriver.Text(driver.UserProfiles);
            Assert.Contains("<Name>Paste</Name>", file);
            Assert.DoesNotContain("<Name>Copy</Name>", file);
        }
    }

    [Fact]
    public void ModifyingACopyLeavesTheStoredBindingUntilItIsReplaced()
    {
        using (FormDriver driver = new FormDriver())
        {
            XAccess access = XAccessManager.GetXAccess(driver.UserProfiles);
            EsyTouchProfile profile = StoredDefault(access);
            EsyTouchActionList stored = profile[EsyTouchKey.A1];
            // The copy gets its own key and actions: the stored list keeps one action and A1.
            EsyTouchActionList copy = EsyTouchActionList.makeNewFromModel(stored);
            copy.esyTouchKey = EsyTouchKey.B1;
            copy.Add(Keyboard("Refresh", EsyTouchKey.B1, Keys.F5));
            Assert.Single(stored);
            Assert.Equal("A1", stored.esyTouchKey.ToString());

            // As the main window stores an edited binding.
            XEsyTouchActionList store = new XEsyTouchActionList(access);
            profile.Remove(stored.esyTouchKey);
            // Each step passes false, and the one Save afterwards writes the removal and the
            // addition together.
            store.Remove(profile, stored, false);
            // The profile gets a list built from copy, while the store writes copy itself.
            profile.Add(copy.esyTouchKey, new EsyTouchActionList(copy));
            store.Add(profile, copy, false);
            access.Save();

            string file = FormDriver.Text(driver.UserProfiles);
            // Only the key attribute changes in the file; the name stays Copy because it was
            // copied from the model.
            Assert.Contains("<EsyTouchActionList EsyTouchKey=\"8\" IsLongPress=\"False\"><Name>Copy</Name>", file);
            Assert.DoesNotContain("EsyTouchActionList EsyTouchKey=\"1\"", file);
        }
    }

    [Fact]
    public void ModelIsCopiedUnderAnotherKeyAndDeletingRemovesItFromTheFile()
    {
        using (FormDriver driver = new FormDriver())
        {
            XAccess access = XAccessManager.GetXAccess(driver.UserProfiles);
            EsyTouchProfile profile = StoredDefault(access);
            XEsyTouchActionList store = new XEsyTouchActionList(access);
            EsyTouchActionList model = EsyTouchActionList.makeNewFromModel(profile[EsyTouchKey.A1]);
            model.esyTouchKey = EsyTouchKey.C2;
            profile.Add(model.esyTouchKey, new EsyTouchActionList(model));
            // Adding under C2 leaves the model's A1 binding in place, in the profile and in the
            // file.
            Assert.True(store.Add(profile, model, true));
            Assert.Equal(2, profile.Count);
            Assert.Contains("EsyTouchActionList EsyTouchKey=\"1\"", FormDriver.Text(driver.UserProfiles));

            EsyTouchActionList toDelete = profile[EsyTouchKey.C2];
            // Deleting follows the same order as replacing: out of the profile first, then out of
            // the store, which saves at once.
            profile.Remove(toDelete.esyTouchKey);
            Assert.True(store.Remove(profile, toDelete, true));
            Assert.DoesNotContain("EsyTouchActionList EsyTouchKey=\"128\"", FormDriver.Text(driver.UserProfiles));
        }
    }

    [Fact]
    public void NoToKeepingABindingWithNoActionLeavesTheDialogOpen()
    {
        using (FormDriver driver = new FormDriver())
        {
            // As the main window's Add opens it; no key is chosen, then No to keeping it empty.
            FrmEsyTouchActionList dialog = new FrmEsyTouchActionList();
            driver.Answers(DialogResult.No, DialogResult.No);
            FormDriver.Click(dialog, "btnOk_Click");
            Assert.Equal(2, driver.Messages.Count);
            // DialogResult stays None, so the form would still be open for the user to go on
            // editing.
            Assert.Equal(DialogResult.None, dialog.DialogResult);
        }
    }

    [Fact]
    public void CancelInTheRecorderAfterARefusedDurationReturnsNoRecording()
    {
        using (FormDriver driver = new FormDriver())
        {
            FrmKeyBoardSequence recorder = new FrmKeyBoardSequence();
            // Hands the recorder Ctrl+Q as the keyboard hook would when a sequence ends.
            FormDriver.Call(recorder, "OnHookKeyboardSequenceComplete", null, new WinHook.HookKeyboardEventArgs(new List<Keys> { Keys.ControlKey, Keys.Q }));
            FormDriver.Get<TextBox>(recorder, "txtSequenceTime").Text = "zz";
            // zz is not a duration, so OK shows one message and the recording stays unaccepted.
            FormDriver.Click(recorder, "btnOk_Click");
            Assert.Single(driver.Messages);
            FormDriver.Click(recorder, "btnCancel_Click");
            // Cancel drops the keys captured before, leaving an empty sequence.
            Assert.Equal(0, recorder.getSequence().Count);
        }
    }

    [Fact]
    public void DurationEditedInACopiedBindingLeavesTheOriginal()
    {
        using (new FormDriver())
        {
            // As Modify and From model edit a copy of the binding in the recorder.
            EsyTouchKeyBoardAction stored = Keyboard("Copy", EsyTouchKey.A1, Keys.ControlKey, Keys.C);
            stored.lstEvent[0].PressKeysDuring = 150;
            EsyTouchActionList copy = EsyTouchActionList.makeNewFromModel(List("Copy", EsyTouchKey.A1, stored));
            // makeNewFromModel copies down to each KeysSequence, so the recorder edits a sequence
            // the stored action does not share.
            FrmKeyBoardSequence recorder = new FrmKeyBoardSequence(((EsyTouchKeyBoardAction)copy[0]).lstEvent[0]);
            FormDriver.Get<TextBox>(recorder, "txtSequenceTime").Text = "999";
            FormDriver.Click(recorder, "btnOk_Click");
            Assert.Equal(999, ((EsyTouchKeyBoardAction)copy[0]).lstEvent[0].PressKeysDuring);
            Assert.Equal(150, stored.lstEvent[0].PressKeysDuring);
        }
    }

    [Fact]
    public void ActionDialogMovesAndCopiesItsSequencesAndOkKeepsTheirOrder()
    {
        using (new FormDriver())
        {
            EsyTouchKeyBoardAction action = Keyboard("Keys", EsyTouchKey.A2, Keys.F1);
            action.lstEvent.Add(new KeysSequence(new List<Keys> { Keys.F2 }, 30));
            FrmEsyTouchAction dialog = new FrmEsyTouchAction(action);
            ListBox sequences = FormDriver.Get<ListBox>(dialog, "lstBoxEsyTouchListAction");
            // Calls each button's OnClick as a click would, so the dialog's own handlers run.
            System.Action<string> click = button => FormDriver.Call(FormDriver.Get<Button>(dialog, button), "OnClick", EventArgs.Empty);

            // With no item selected, Copy, Up and Down change nothing.
            foreach (string button in new[] { "btnCopyEsyTouchAction", "btnMoveUpEsyTouchAction", "btnMoveDownEsyTouchAction" })
                click(button);
            Assert.Equal(new[] { "F1", "F2" }, ItemsText(sequences));
            sequences.SelectedIndex = 1;
            click("btnMoveUpEsyTouchAction");
            // Two Ups give F2, F1 only if the selection follows the moved item and Up at the top
            // does nothing; Down at the bottom behaves the same way.
            click("btnMoveUpEsyTouchAction");
            Assert.Equal(new[] { "F2", "F1" }, ItemsText(sequences));
            click("btnMoveDownEsyTouchAction");
            click("btnMoveDownEsyTouchAction");
            Assert.Equal(new[] { "F1", "F2" }, ItemsText(sequences));
            // Copy duplicates the selected F2 and leaves the selection on index 1.
            click("btnCopyEsyTouchAction");
            Assert.Equal(1, sequences.SelectedIndex);
            click("btnOk");

            EsyTouchKeyBoardAction result = Assert.IsType<EsyTouchKeyBoardAction>(dialog.esyTouchAction);
            // The copy is a new sequence object, not the same one listed twice.
            Assert.NotSame(result.lstEvent[1], result.lstEvent[2]);
            StringWriter console = new StringWriter();
            TextWriter output = Console.Out;
            // execut reports each simulated sequence on the console, so capturing it shows order
            // and durations; finally puts the console back even if execut throws.
            Console.SetOut(console);
            try { result.execut(); } finally { Console.SetOut(output); }
            // Carriage returns are removed so the expected text holds whatever line ending
            // WriteLine uses.
            Assert.Equal("WinHook.simulate : F1 (during 0 ms)\nWinHook.simulate : F2 (during 30 ms)\nWinHook.simulate : F2 (during 30 ms)\n", console.ToString().Replace("\r", string.Empty));
        }
    }
}
