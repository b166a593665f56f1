/*
 * View models expose a settable StateChangedHandler for contextual help.
 */
namespace Express.Services.ContextualHelp
{
    public interface IContextualHelpViewModel
    {
        StateChangedHandler ContextualHelpStateChanged { get; set; }
    }
}
