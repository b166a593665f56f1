/*
 * One pay line: amount, date as text, description, hours, worked hours and rate.
 */
using Express.MobileApi.Dto.Interfaces.PayStatements;

namespace Express.Models.Profile
{
	public class Pay : IPay
	{
		public decimal Amt { get; set; }
		public string Date { get; set; }
		public string Desc { get; set; }
		public decimal Hours { get; set; }
		public decimal HoursWork { get; set; }
		public decimal Rate { get; set; }
	}
}
