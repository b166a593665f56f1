/*
 * A plain data holder for a dated point value with its text.
 */
using System;

namespace galratro.application
{
	public class HealthPoint
	{
		public DateTime date { get; set;}
		public int point { get; set;}
		public string context { get; set;}
	}
}
