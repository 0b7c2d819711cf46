/*
 * Declares an internal delegate for callbacks that take an integer message and a pointer-sized
 * argument.
 */
using System;

namespace Alvorio.ZTB.QingBiao.Common
{
	internal delegate void CallBack(int wXceedMessage, IntPtr lParam);
}
