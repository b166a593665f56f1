/*
 * Sets whether a list item uses no selection style or the default.
 */
namespace Express.ViewModels
{
    public enum ListItemSelectionStyle
    {
        None,
        Default,
    }
}
