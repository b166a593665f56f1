/*
 * Variant of SimpleContextualHelpElement that presents the side-arrows dialog at the data's
 * vertical position instead of the simple dialog. It passes null to the base as the contextual
 * help service, and its ProcessElement never reads that service, so this dialog's result cannot
 * disable help. ParentView is recorded so that the inherited StopElement can remove the dialog.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using Express.Interfaces;

namespace Express.Services.ContextualHelp.Impl
{
    public class SideArrowsContextualHelpElement : SimpleContextualHelpElement
    {
        private readonly ILogger _logger;

        public SideArrowsContextualHelpElement(IContextualHelpPresenter contextualHelpPresenter,
            IKeyValueStoreService keyValueStorageService, ILogger logger,
            Func<ContextualHelpElementData> dataProvider, bool resetState, string name = null) :
            base(contextualHelpPresenter, keyValueStorageService, null, logger, dataProvider, resetState, name)
        {
            _logger = logger;
        }

        /// <summary>
        /// Cancellation clears Visible and returns Fail with no completion written. Other
        /// exceptions are logged and fall through to Success. Completion is written only after the
        /// awaited dialog returns.
        /// </summary>
        public override async Task<ProcessElementResult> ProcessElement()
        {
            try
            {
                var data = GetData();

                if (data == null)
                {
                    return ProcessElementResult.Fail;
                }

                Visible = true;
                ParentView = data.ParentView;
                await ContextualHelpPresenter.PresentSideArrowsContextualHelpDialog(data.ParentView,
                    data.PositionY, data.Text, true, true);
                MarkAsCompleted();
                Visible = false;
            }
            catch (TaskCanceledException)
            {
                Visible = false;
                return ProcessElementResult.Fail;
            }
            catch (Exception e)
            {
                _logger.Error($"Contextual help failed to display. {e.Message}");
            }
            return ProcessElementResult.Success;
        }
    }
}
