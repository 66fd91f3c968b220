/*
 * Two pairs of display text and value for list controls. DisplayProfile is read-only after
 * construction and compares equal by both strings. DisplayActionList has settable members and
 * builds its own key-press object from the one it is given.
 */
namespace SybeVan
{
    public class DisplayProfile
    {
        private string m_DisplayMember;
        private string m_ValueMember;

        public string DisplayMember
        {
            get { return m_DisplayMember; }
        }

        public string ValueMember
        {
            get { return m_ValueMember; }
        }


        public DisplayProfile()
        {
            m_ValueMember = string.Empty;
            m_DisplayMember = string.Empty;
        }

        public DisplayProfile(string p_ValueMember, string p_DisplayMember)
        {
            m_DisplayMember = p_DisplayMember;
            m_ValueMember = p_ValueMember;
        }

        /// <summary>
        /// Takes both strings from the profile, so an item built this way matches the ValueMember
        /// key that getProfileFromListBoxItem looks up.
        /// </summary>
        public DisplayProfile(EsyTouchProfile profile)
        {
            m_DisplayMember = profile.DisplayMember;
            m_ValueMember = profile.ValueMember;
        }

        public override bool Equals(object obj)
        {
            // Comparing exact runtime types means an instance of a derived class never equals a
            // DisplayProfile, even with the same strings.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            DisplayProfile obj_as_profil = (DisplayProfile)obj;

            // Both members must match, for example ("notepad","Notepad") differs from
            // ("notepad","Editor").
            return this.m_DisplayMember == obj_as_profil.DisplayMember && this.m_ValueMember == obj_as_profil.ValueMember;
        }
    }

    public class DisplayActionList
    {
        private string m_DisplayMember;
        private EsyTouchWin.EsyTouchKeyPress m_ValueMember;

        public string DisplayMember
        {
            get { return m_DisplayMember; }
            set { m_DisplayMember = value; }
        }

        public EsyTouchWin.EsyTouchKeyPress ValueMember
        {
            get { return m_ValueMember; }
            set { m_ValueMember = value; }
        }


        public DisplayActionList()
        {
        }

        public DisplayActionList(EsyTouchWin.EsyTouchKeyPress p_ValueMember, string p_DisplayMember)
        {
            // Stores a new EsyTouchKeyPress built from the argument, not the reference passed in.
            m_ValueMember = new EsyTouchWin.EsyTouchKeyPress(p_ValueMember);
            m_DisplayMember = p_DisplayMember;
        }

        public DisplayActionList(EsyTouchActionList actionList)
        {
            m_ValueMember = new EsyTouchWin.EsyTouchKeyPress(actionList.ValueMember);
            m_DisplayMember = actionList.DisplayMember;
        }

    }
}
