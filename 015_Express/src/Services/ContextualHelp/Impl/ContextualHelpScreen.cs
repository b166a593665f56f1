using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Interfaces;
using MvvmCross;

namespace Express.Services.ContextualHelp.Impl
{
    /// <summary>
    /// Shows a screen's help elements one at a time, in list order, skipping completed ones.
    /// </summary>
    public abstract class ContextualHelpScreen
    {
        /// <summary>
        /// Resolved on first use so the screen can be built before the IoC container holds the
        /// settings service.
        /// </summary>
        private readonly Lazy<ISettingsService> _lazySettingsService = new Lazy<ISettingsService>(() => Mvx.IoCProvider.Resolve<ISettingsService>());
        protected ISettingsService SettingsService => _lazySettingsService.Value;

        public string Key { get; protected set; }

        public virtual IContextualHelpViewModel ViewModel { get; set; }

        public bool Active { get; private set; }

        public IList<SimpleContextualHelpElementBase> ContextualHelpElements { get; set; }

        public async Task Process(IContextualHelpViewModel viewModel)
        {
            ViewModel = viewModel;
            Active = true;
            // Each Process call adds another handler, so calling it twice runs the help pass twice
            // per state change.
            viewModel.ContextualHelpStateChanged += async () => await ProcessContextualHelp();
            await ProcessContextualHelp();
        }

        private async Task ProcessContextualHelp()
        {
            if (!SettingsService.EnableScreenTips)
            {
                return;
            }

            // Only one tip shows at a time; a visible one blocks processing until it is hidden.
            if (ContextualHelpElements?.Any(element => element.Visible) == true)
            {
                return;
            }

            // Completed is read from storage as each element is reached, so one finished during
            // the loop is skipped.
            var elementsToProcess = ContextualHelpElements?.Where(element => !element.Completed);
            if (elementsToProcess != null)
            {
                foreach (var elementToProcess in elementsToProcess)
                {
                    var processElementResult = await elementToProcess.ProcessElement();
                    // ForceFail always stops the pass; Fail stops it only for an element that must
                    // keep order.
                    if (processElementResult == ProcessElementResult.ForceFail
                        || (processElementResult == ProcessElementResult.Fail && elementToProcess.RequiresOrder))
                    {
                        break;
                    }
                }
            }
        }

        public void StopContextualHelp()
        {
            // Assumes the element list is set; at most the first visible element is stopped.
            var visibleElement = ContextualHelpElements.FirstOrDefault(element => element.Visible);
            if (visibleElement == null)
            {
                Active = false;
                return;
            }

            visibleElement.StopElement();

            Active = false;
        }
    }

    public class ContextualHelpScreen<TViewModel> : ContextualHelpScreen
        where TViewModel : IContextualHelpViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            private set => base.ViewModel = value;
        }

        public ContextualHelpScreen()
        {
            // Key is the view model type name, so screens sharing a view model type share a key.
            Key = typeof(TViewModel).Name;
        }
    }
}
