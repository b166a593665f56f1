/*
 * Contract for a view holding the offered emotions and the chosen one as text.
 */
namespace galratro.application
{
	public interface EmotionPickerViewComponent {
		string AvailableEmotions { get; set;}
		string Emotion { get; set;}

	}
}
