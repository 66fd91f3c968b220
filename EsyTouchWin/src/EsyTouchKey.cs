/*
 * Bit masks for the keys and controls: every value except NO_KEY has exactly one bit set, so
 * several held keys combine into one uint with OR and are tested with AND.
 */
using System.Windows.Forms;

namespace EsyTouchWin
{
    public class EsyTouchKey
    {
        /// <summary>
        /// Zero has no bits set, so (state &amp; NO_KEY) is always zero; test for no key with ==
        /// instead.
        /// </summary>
        public static uint NO_KEY = 0x00000000u;
        public static uint A1 = 0x000001u;
        public static uint A2 = 0x000002u;
        public static uint A3 = 0x000004u;
        public static uint B1 = 0x000008u;
        public static uint B2 = 0x000010u;
        public static uint B3 = 0x000020u;
        public static uint C1 = 0x000040u;
        public static uint C2 = 0x000080u;
        public static uint C3 = 0x000100u;
        /// <summary>
        /// Bits 0x200 through 0x10000 are not assigned here; this group starts at bit 17.
        /// </summary>
        public static uint R_CENTER1 = 0x020000u;
        public static uint R_CENTER2 = 0x040000u;
        public static uint R_RIGHT = 0x080000u;
        public static uint R_LEFT = 0x100000u;
        public static uint R_UP = 0x200000u;
        public static uint R_DOWN = 0x400000u;
        public static uint L_RIGHT = 0x800000u;
        public static uint L_LEFT = 0x1000000u;
        public static uint M_RIGHT = 0x2000000u;
        public static uint M_LEFT = 0x4000000u;
        public static uint R_CLOCK = 0x08000000u;
        public static uint R_ACLOCK = 0x10000000u;
    }
}
