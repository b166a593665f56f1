/*
 * Contract for a view that holds one BMI reading as its value.
 */
namespace galratro.application
{
	public interface BMIMeterViewComponent {
		galratro.domain.BMI value { get; set;}
	}
}
