/*
 * Feeds HaveCompleteSequence one report at a time, each a bit mask of the keys held, and records
 * what its two events raise. A press completes only when a NO_KEY report follows, and it carries
 * the union of the keys seen and the number of reports. Quick assignment fires while the keys are
 * still held.
 */
using System.Collections.Generic;
using EsyTouchWin;
using EsyTouchWin.CompleteSequence;
using Xunit;

public class HaveCompleteSequenceTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test starts with a fresh
    /// tracker and empty lists.
    /// </summary>
    private readonly HaveCompleteSequence tracker = new HaveCompleteSequence();
    private readonly List<EsyTouchKeyPress> completed = new List<EsyTouchKeyPress>();
    private readonly List<EsyTouchKeyPress> quick = new List<EsyTouchKeyPress>();

    public HaveCompleteSequenceTests()
    {
        tracker.OnCompleteEsyTouchKeySequence += (s, e) => completed.Add(e.EsyTouchKeyPress);
        tracker.OnQuickAssignment += (s, e) => quick.Add(e.EsyTouchKeyPress);
    }

    private void Hold(uint keys, int reports)
    {
        for (int i = 0; i < reports; i++) tracker.giveNewPressedKeys(keys);
    }

    [Fact]
    public void PressIsRaisedWhenAllKeysAreLetGoWithItsReportCount()
    {
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);
        Hold(EsyTouchKey.A1, 3);
        Assert.Empty(completed);
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);
        // Ten reports of the same key already make a long press, while three do not.
        Hold(EsyTouchKey.A1, 10);
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);
        Hold(EsyTouchKey.A1, 1);
        // A1, then A1 with B2, then B2 make three reports with some key held. The last press is
        // therefore "A1 . B2" with a count of 3.
        Hold(EsyTouchKey.A1 | EsyTouchKey.B2, 1);
        Hold(EsyTouchKey.B2, 1);
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);

        Assert.Equal(new[] { "A1", "Long . A1", "A1 . B2" }, completed.ConvertAll(k => k.ToString()));
        Assert.Equal(new uint[] { 3, 10, 3 }, completed.ConvertAll(k => k.SuccessivePress));
        Assert.Empty(quick);
    }

    [Fact]
    public void QuickAssignmentIsRaisedOnceAtTwentyReportsWhileHeld()
    {
        Hold(EsyTouchKey.C2, 19);
        Assert.Empty(quick);
        Hold(EsyTouchKey.C2, 6);
        Assert.Single(quick);
        // 25 reports raise only one event, and its count is BeginQuickAssignmentPressAt rather
        // than 25, so it is raised at that report and not on release.
        Assert.Equal(EsyTouchKeyPress.BeginQuickAssignmentPressAt, quick[0].SuccessivePress);
        Assert.Empty(completed);
        // Quick assignment does not stop the completed event when the key is let go.
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);
        Assert.Single(completed);
    }

    [Fact]
    public void PressEqualToKeyToSkipIsNotRaisedOnce()
    {
        EsyTouchKeyPress skip = new EsyTouchKeyPress(EsyTouchKey.B3, 25);
        skip.IsLongPress = false;
        tracker.keyToskip = skip;
        // The press from holding B3 for 25 reports matches keyToskip and is dropped. The shorter
        // B3 press after it is raised.
        Hold(EsyTouchKey.B3, 25);
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);
        Assert.Empty(completed);
        Hold(EsyTouchKey.B3, 2);
        tracker.giveNewPressedKeys(EsyTouchKey.NO_KEY);
        Assert.Single(completed);
    }

    [Fact]
    public void KeyPressComparedWithNullIsNotEqual()
    {
        EsyTouchKeyPress none = null;
        EsyTouchKeyPress a1 = new EsyTouchKeyPress(EsyTouchKey.A1);
        Assert.True(none == null);
        // The == and != operators must take null on either side without throwing, and only two
        // nulls compare equal.
        Assert.False(a1 == null || null == a1 || a1 == none);
        Assert.True(a1 != null && none != a1);
        Assert.False(a1.Equals(null));
    }
}
