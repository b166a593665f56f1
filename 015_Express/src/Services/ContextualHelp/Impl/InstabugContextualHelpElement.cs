/*
 * Opens the Instabug introductory tutorial instead of drawing a dialog, then records itself as
 * completed in the key-value store under the shared element key prefix plus its name. The data
 * provider is called only to check that data exists; the returned data is not read further.
 * StopElement does nothing because no dialog is held.
 */
using System;
using System.Threading.Tasks;
using Express.Interfaces;
using Serilog;

namespace Express.Services.ContextualHelp.Impl
{
    public class InstabugContextualHelpElement : SimpleContextualHelpElementBase
    {
        private readonly ILogger _logger;
        private readonly Func<ContextualHelpElementData> _dataProvider;
        private readonly IInstabugService _instabugService;
        protected IContextualHelpPresenter ContextualHelpPresenter;

        public InstabugContextualHelpElement(IContextualHelpPresenter contextualHelpPresenter,
            IKeyValueStoreService keyValueStorageService, ILogger logger,
            Func<ContextualHelpElementData> dataProvider, 
            IInstabugService instabugService, string name = null) :
            base(contextualHelpPresenter, keyValueStorageService, logger, name)
        {
            ContextualHelpPresenter = contextualHelpPresenter;
            KeyValueStorageService = keyValueStorageService;
            _logger = logger;
            _dataProvider = dataProvider;
            _instabugService = instabugService;
        }

        public ContextualHelpElementData GetData()
        {
            return _dataProvider();
        }

        public void MarkAsCompleted()
        {
            // The key is the prefix joined with Name, so elements created with the same name share
            // one completion value.
            KeyValueStorageService.SetValueForKey(
                SimpleContextualHelpElementBase.ContextualHelpElementKey + Name,
                SimpleContextualHelpElementBase.ContextualHelpElementCompleted);
        }

        /// <summary>
        /// Null data returns Fail without showing anything or writing completion. An exception from
        /// the provider, the tutorial or the store is logged, and the method still returns Success.
        /// In that case completion is written only if the store write itself ran.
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

                _instabugService.ShowIntroductoryTutorial();
                
                MarkAsCompleted();
            }
            catch (Exception e)
            {
                _logger.Error($"Contextual help failed to display. {e.Message}");
            }
            return ProcessElementResult.Success;
        }

        public override void StopElement()
        {
        }
    }
}
