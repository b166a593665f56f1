/*
 * A plain data record for one health service, with three named string constants beside it. The
 * nullable start and end dates can be left unset.
 */
using System;
using Newtonsoft.Json;

namespace galratro.application
{
	public class HealthService
	{
		public const string NURSING_SERVICE = "nursing";
		public const string MANAGE_SERVICE = "manage";
		public const string HEALTH_CARD = "healthcard";

		public string title { get; set;}
		public string serial { get; set;}
		public DateTime? start_date { get; set;}
		public DateTime? end_date { get; set;}
		public string state { get; set;}
		public string location_name { get; set;}
		public string longitude { get; set;}
		public string latitude { get; set;}
		public string type { get; set;}
		public string memo { get; set;}
	}
}
