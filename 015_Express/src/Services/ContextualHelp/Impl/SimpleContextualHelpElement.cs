/*
 * Pulls position and text from a data provider, shows the presenter's simple dialog at that spot,
 * and writes a completion value to the key-value store once the dialog returns true. A false
 * result sets DisableContextualHelp on the service passed in. ParentView links ProcessElement to
 * StopElement: it is set when a dialog is shown and cleared when the dialog is removed.
 */
using System;
using System.Threading.Tasks;
using Express.Interfaces;
using Serilog;

namespace Express.Services.ContextualHelp.Impl
{
    public class SimpleContextualHelpElement : SimpleContextualHelpElementBase
    {
        private readonly ILogger _logger;
        private IContextualHelpService contextualHelpService;
        private Func<ContextualHelpElementData> _dataProvider;
        /// <summary>
        /// The protected setter lets SideArrowsContextualHelpElement record its own dialog's
        /// parent.
        /// </summary>
        public object ParentView { get; protected set; }

        public SimpleContextualHelpElement(IContextualHelpPresenter contextualHelpPresenter,
            IKeyValueStoreService keyValueStorageService, IContextualHelpService contextualHelpService, ILogger logger, 
            Func<ContextualHelpElementData> dataProvider, bool resetState, string name = null, 
            bool requiresOrder = false) : 
            base(contextualHelpPresenter, keyValueStorageService, logger, name)
        {
            KeyValueStorageService = keyValueStorageService;
            this.contextualHelpService = contextualHelpService;
            _logger = logger;
            _dataProvider = dataProvider;
            RequiresOrder = requiresOrder;

            // Overwrites the completion key with an empty string, replacing any value
            // MarkAsCompleted stored earlier.
            if (resetState)
            {
                KeyValueStorageService.SetValueForKey(
                    ContextualHelpElementKey + name, "");
            }
        }

        public ContextualHelpElementData GetData()
        {
            return _dataProvider();
        }

        public void MarkAsCompleted()
        {
            KeyValueStorageService.SetValueForKey(
                ContextualHelpElementKey + Name, ContextualHelpElementCompleted);
        }

        /// <summary>
        /// Outcomes: null data gives Fail; a false dialog result disables help and gives ForceFail;
        /// cancellation gives Fail; a completed dialog or any other exception gives Success. Only
        /// the completed dialog writes completion.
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
                if (!await ContextualHelpPresenter.PresentSimpleContextualHelpDialog(ParentView,
                    data.PositionX, data.PositionY, data.Text, data.UpsideDown))
                {
                    contextualHelpService.DisableContextualHelp = true;
                    return ProcessElementResult.ForceFail;
                }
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

        /// <summary>
        /// Removing the dialog through its parent view and then clearing ParentView makes a second
        /// call do nothing.
        /// </summary>
        public override void StopElement()
        {
            if (ParentView == null)
            {
                // There is nothing to stop if dialog has not been presented.
                return;
            }

            ContextualHelpPresenter.RemoveDialog(ParentView);
            Visible = false;
            ParentView = null;
        }
    }
}
