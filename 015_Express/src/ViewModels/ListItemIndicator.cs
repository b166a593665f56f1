/*
 * Which indicator a list item shows: none, details, checked, unchecked, or details without indent.
 */
namespace Express.ViewModels
{
    public enum ListItemIndicator
    {
        None,
        Details,
        Checked,
        Unchecked,
        DetailsNoIdent,
    }
}
