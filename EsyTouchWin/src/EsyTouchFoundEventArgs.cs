/*
 * Carries the device info of a found handset to OnEsyTouchFound handlers; the readonly field is
 * set once, by the constructor.
 */
using System;

namespace EsyTouchWin
{
	#region EventArgs
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public class EsyTouchFoundEventArgs:EventArgs
	{
		public readonly EsyTouchDeviceInfo esyTouchDeviceInfo;

		public EsyTouchFoundEventArgs(EsyTouchDeviceInfo	p_esyTouchDeviceInfo)
		{
			esyTouchDeviceInfo = p_esyTouchDeviceInfo;
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////
	#endregion EventArgs
}
