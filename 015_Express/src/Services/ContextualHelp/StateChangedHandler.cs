/*
 * Parameterless void callback type used by IContextualHelpViewModel.
 */
namespace Express.Services.ContextualHelp
{
    public delegate void StateChangedHandler();
}
