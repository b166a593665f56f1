/*
 * A list item carrying a completion progress value and status text.
 */
namespace Express.ViewModels.Profile
{
    public class ProfileCompletionViewModel : ListItemViewModel
    {
        public float CompletionProgressValue { get; set; }
        public string CompletionStatusText { get; set; }
    }
}
