/*
 * Contract for a component holding the chosen gender as a string.
 */
namespace galratro.application
{
	public interface GenderViewComponent : AbstractComponent {
		string Gender { get; set;}
	}
}
