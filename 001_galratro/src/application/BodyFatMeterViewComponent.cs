/*
 * Contract for a view that holds one body-fat reading as its value.
 */
namespace galratro.application
{
	public interface BodyFatMeterViewComponent {
		galratro.domain.BodyFat value { get; set;}
	}
}
