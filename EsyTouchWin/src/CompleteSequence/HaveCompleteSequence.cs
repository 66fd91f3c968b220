namespace EsyTouchWin.CompleteSequence
{
    /// <summary>
    /// Turns the reports of the handset into whole presses. While keys are held the handset sends
    /// one report after another, each with the keys down at that moment, then a NO_KEY report when
    /// all are let go. The keys of a press are ORed together and its reports counted; the count
    /// becomes the SuccessivePress of the completed press, so IsLongPress holds from
    /// BeginLongPressAt reports.
    /// </summary>
    public class HaveCompleteSequence
    {
        private uint pressedKeys = EsyTouchKey.NO_KEY;
        private uint nbReport = 0;

        /// <summary>
        /// A completed press with these keys is not raised, once; it is then cleared.
        /// </summary>
        public EsyTouchKeyPress keyToskip { get; set; }

        public event DelegateCompleteEsyTouchKeySequence OnCompleteEsyTouchKeySequence;

        /// <summary>
        /// Raised once a press, when its report count reaches BeginQuickAssignmentPressAt while
        /// the keys are still held.
        /// </summary>
        public event DelegateCompleteEsyTouchKeySequence OnQuickAssignment;

        public void giveNewPressedKeys(EsyTouchKeyPress newPressedKeys)
        {
            if (newPressedKeys.EsyTouchkey != EsyTouchKey.NO_KEY)
            {
                pressedKeys |= newPressedKeys.EsyTouchkey;
                nbReport++;
                if (nbReport == EsyTouchKeyPress.BeginQuickAssignmentPressAt && OnQuickAssignment != null)
                {
                    OnQuickAssignment(this, new CompleteEsyTouchKeySequenceEventArgs(new EsyTouchKeyPress(pressedKeys, nbReport)));
                }
                return;
            }
            // A NO_KEY report with nothing held ends no press.
            if (nbReport == 0) return;

            EsyTouchKeyPress completePress = new EsyTouchKeyPress(pressedKeys, nbReport);
            pressedKeys = EsyTouchKey.NO_KEY;
            nbReport = 0;

            if (!ReferenceEquals(keyToskip, null) && keyToskip.EsyTouchkey == completePress.EsyTouchkey)
            {
                keyToskip = null;
                return;
            }
            if (OnCompleteEsyTouchKeySequence != null)
            {
                OnCompleteEsyTouchKeySequence(this, new CompleteEsyTouchKeySequenceEventArgs(completePress));
            }
        }
    }
}
