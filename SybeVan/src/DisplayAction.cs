/*
 * Pairs a text label with a key-press value for display, for example in a list. Each filled
 * constructor takes the key and label either directly or from an action or action list. It stores
 * a new EsyTouchKeyPress built from the source key, not the source's own value.
 */
using System;

namespace SybeVan
{
    public class DisplayAction
    {
        private string m_DisplayMember;
        private EsyTouchWin.EsyTouchKeyPress m_ValueMember;

        #region "Accessor"

        public System.String DisplayMember
        {
            get { return m_DisplayMember; }
            set { m_DisplayMember = value; }
        }

        public EsyTouchWin.EsyTouchKeyPress ValueMember
        {
            get { return m_ValueMember; }
            set { m_ValueMember = value; }
        }

        #endregion
        #region "Constructor"

        /// <summary>
        /// Leaves both fields at their defaults until the properties are set.
        /// </summary>
        public DisplayAction()
        {
        }

        public DisplayAction(EsyTouchWin.EsyTouchKeyPress p_ValueMember, string p_DisplayMember)
        {
            m_ValueMember = new EsyTouchWin.EsyTouchKeyPress(p_ValueMember);
            m_DisplayMember = p_DisplayMember;
        }

        public DisplayAction(EsyTouchAction action)
        {
            m_ValueMember = new EsyTouchWin.EsyTouchKeyPress(action.ValueMember);
            m_DisplayMember = action.DisplayMember;
        }

        public DisplayAction(EsyTouchActionList actionList)
        {
            m_ValueMember = new EsyTouchWin.EsyTouchKeyPress(actionList.ValueMember);
            m_DisplayMember = actionList.DisplayMember;
        }

        #endregion
    }
}
