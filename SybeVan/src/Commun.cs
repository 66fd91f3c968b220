/*
 * Static helpers shared by the forms: one turns a list item, expected to be a DisplayProfile, into
 * its profile by ValueMember key, and one copies window state and topmost flag between forms.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace SybeVan
{
    public class Commun
    {
        public static EsyTouchProfile getProfileFromListBoxItem(object Item, Dictionary<string, EsyTouchProfile> profiles)
        {
            DisplayProfile dp = Item as DisplayProfile;

            // An unknown key returns null rather than throwing, so callers must test the result.
            if (!profiles.ContainsKey(dp.ValueMember))
                return null;

            return profiles[dp.ValueMember];
        }

        public static void DisplayFormAs(Form FrmToDisplayAs, Form FrmDisplayAs)
        { 
            FrmToDisplayAs.WindowState  = FrmDisplayAs.WindowState;
            FrmToDisplayAs.TopMost = FrmDisplayAs.TopMost;
        }
    }
}
