/*
 * Lets dictionaries and sets compare EsyTouchKeyPress values using that type's own == operator and
 * GetHashCode.
 */
using System.Collections.Generic;

namespace EsyTouchWin
{
    public class EsyTouchKeyPressEqualityComparer : IEqualityComparer<EsyTouchKeyPress>
    {
        public bool Equals(EsyTouchKeyPress etkp1, EsyTouchKeyPress etkp2)
        {
            return etkp1 == etkp2;            
        }
        public int GetHashCode(EsyTouchKeyPress etkp)
        {
            return etkp.GetHashCode();
        }
    }
}
