/*
 * Implements the MvvmCross trace interface by discarding every message, since all three overloads
 * have empty bodies, so nothing is formatted or written.
 */
using System;
using Cirrious.CrossCore.Platform;

namespace Zenvafen.Ralvolor.Droid
{
	public class DebugTrace : IMvxTrace
	{
		public void Trace(MvxTraceLevel level, string tag, Func<string> message)
		{
		}

		public void Trace(MvxTraceLevel level, string tag, string message)
		{
		}

		public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
		{
			try
			{
			}
			catch (FormatException)
			{
				Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1}", level, message);
			}
		}
	}
}
