/*
 * Event arguments carrying UpdateType, a free string whose two named values are the constants
 * "clear" and "reload".
 */
using System;
using System;

namespace galratro.application
{
	public class DataUpdatedEventArgs:EventArgs
	{
		public DataUpdatedEventArgs ()
		{
			
		}

		public const string DATA_UPDAT_TYPE_CLEAR = "clear";
		public const string DATA_UPDATE_TYPE_RELOAD = "reload";

		public string UpdateType {
			get;
			set;
		}
	}
}
