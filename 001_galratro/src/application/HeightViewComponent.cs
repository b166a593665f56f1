/*
 * Contract for a view holding a height as a double.
 */
namespace galratro.application
{
	public interface HeightViewComponent {
		double Height { get; set;}
	}
}
