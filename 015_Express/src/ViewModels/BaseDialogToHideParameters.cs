/*
 * Carries the identifier of a dialog that is to be hidden.
 */
namespace Express.ViewModels
{
    public class BaseDialogToHideParameters
    {
        public string DialogToHideId { get; set; }
    }
}
