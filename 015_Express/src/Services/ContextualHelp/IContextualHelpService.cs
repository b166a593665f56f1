/*
 * Drives contextual help for a view model: Process runs it, Stop ends it, and
 * InitializeHelpScreens takes a reset flag.
 */
using System.Threading.Tasks;
namespace Express.Services.ContextualHelp
{
    public interface IContextualHelpService
    {
        Task<bool> Process(IContextualHelpViewModel viewModel);
        void Stop(IContextualHelpViewModel viewModel);
        void InitializeHelpScreens(bool resetState);
        void SetDialogVisibility(bool show);
        bool ShouldDisableContextualHelp();
        /// <summary>
        /// A settable flag that sits alongside the ShouldDisableContextualHelp query.
        /// </summary>
        bool DisableContextualHelp { get; set; }
    }
}
