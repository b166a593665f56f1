/*
 * The time spans on offer, from a day up to a year.
 */
namespace galratro.application
{
	public enum Duration {
		Day, Week, Month, Season, Year
	}
}
