using System;

namespace galratro.application
{
	/// <summary>
	/// Raising helpers for events held in a field: handler.on() raises it when someone listens.
	/// </summary>
	public static class EventHandlerExtensions
	{
		/// <summary>
		/// Does nothing when nobody listens. The sender is null and the args are EventArgs.Empty.
		/// </summary>
		public static void on(this EventHandler handler)
		{
			if (handler != null) {
				handler(null, EventArgs.Empty);
			}
		}
	}
}
