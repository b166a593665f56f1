/*
 * Holds a health card's serial, status text and join time.
 */
using System;

using Newtonsoft.Json;

namespace galratro.domain
{
	public class HealthCard
	{
		public string serial { get; set; }
		public string status { get; set; }
		public DateTime join_time { get; set; }
	}
}
