/*
 * A list item type that adds nothing to ListItemViewModel's behaviour.
 */
namespace Express.ViewModels.Profile
{
    public class SimpleCheckBoxItemViewModel : ListItemViewModel
    {
        public SimpleCheckBoxItemViewModel()
        {
        }
    }
}
