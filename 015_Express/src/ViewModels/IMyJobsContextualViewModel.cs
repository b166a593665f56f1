/*
 * Merges two contextual-help contracts into one interface and adds no members of its own.
 */
using Express.Services.ContextualHelp;

namespace Express.ViewModels
{
    public interface IMyJobsContextualViewModel : IContextualHelpViewModel, ITabBarButtonContextualHelp
    {
    }
}
