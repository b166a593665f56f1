/*
 * Holds a list of years and a MaxW2Year value.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.PayStatements;

namespace Express.Models.Profile
{
	public class YearsPaid : IYearsPaid
	{
		public YearsPaid()
		{
			// Starts with an empty list so callers can enumerate Years without a null check.
			Years = new List<int>();
		}

		/// <summary>
		/// The copy constructor only reuses the source's Years reference. MaxW2Year stays zero, and
		/// Years stays null when the source is null.
		/// </summary>
		public YearsPaid(IYearsPaid yearsPaid)
		{
			if (yearsPaid != null)
				Years = yearsPaid.Years;
		}

		public int MaxW2Year { get; set; }
		public IEnumerable<int> Years { get; set; }
	}
}
