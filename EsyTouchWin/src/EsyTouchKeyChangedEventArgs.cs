/*
 * Event data wrapping one EsyTouchKeyPress, which the readonly field fixes at construction.
 */
using System;

namespace EsyTouchWin
{
    public class EsyTouchKeyChangedEventArgs : EventArgs
    {
        public readonly EsyTouchKeyPress esyTouchKeyPress;

        public EsyTouchKeyChangedEventArgs(EsyTouchKeyPress p_esyTouchKeyPress)
        {
            esyTouchKeyPress = p_esyTouchKeyPress;
        }
    }
}
