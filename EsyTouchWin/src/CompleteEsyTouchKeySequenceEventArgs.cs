using System;

namespace EsyTouchWin
{
    /// <summary>
    /// Carries the keys of one press of the handset with the number of reports it lasted.
    /// </summary>
    public class CompleteEsyTouchKeySequenceEventArgs : EventArgs
    {
        private readonly EsyTouchKeyPress esyTouchKeyPress;

        public EsyTouchKeyPress EsyTouchKeyPress
        {
            get { return esyTouchKeyPress; }
        }

        public CompleteEsyTouchKeySequenceEventArgs(EsyTouchKeyPress p_esyTouchKeyPress)
        {
            esyTouchKeyPress = p_esyTouchKeyPress;
        }

        /// <summary>
        /// The key press is copied, so a handler that changes it does not change the model's.
        /// </summary>
        public CompleteEsyTouchKeySequenceEventArgs(CompleteEsyTouchKeySequenceEventArgs model)
        {
            esyTouchKeyPress = new EsyTouchKeyPress(model.EsyTouchKeyPress);
        }
    }
}
