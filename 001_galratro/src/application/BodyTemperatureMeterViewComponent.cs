/*
 * Contract for a view that holds one body-temperature reading as its value.
 */
namespace galratro.application
{
	public interface BodyTemperatureMeterViewComponent {
		galratro.domain.BodyTemperature value { get; set;}
	}
}
