/*
 * Lists FAQ entries from a bundled JSON resource as expandable items. InitFromBundle creates Items
 * and adds one UiFaqItemViewModel per entry, giving each this view model's UpdateAction as its
 * callback. When an item is toggled, UpdateAction collapses all the others and forces the bound
 * list to refresh.
 */
using System;
using Newtonsoft.Json;
using System.Windows.Input;
using MvvmCross.Commands;
using Express.Services.Support;
using System.Collections.Generic;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Resources;
using Express.Services.Dialog.Parameters;
using MvvmCross.Navigation;
using Serilog;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using MvvmCross.ViewModels;
using System.Collections.ObjectModel;

namespace Express.ViewModels.Profile.Resources
{
    [ScreenName(viewModelName: "FAQ")]
    public class FaqsViewModel : BaseViewModel
    {
        private readonly ISerializer _serializer;

        public FaqsViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            ISerializer serializer)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _serializer = serializer;
        }

        #region Binding properties
        public string Title => GetTranslation("FAQs");

        public ICommand GoBackCommand => new MvxCommand(GoBack);

        public ObservableCollection<UiFaqItemViewModel> Items { get; set; }
        #endregion

        #region Override methods
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            Items = new MvxObservableCollection<UiFaqItemViewModel>();

            var textData = JsonResources.FAQ;

            try
            {
                var items = _serializer.Deserialize<IEnumerable<FaqItemViewModel>>(textData);

                foreach (var item in items)
                {
                    Items.Add(new UiFaqItemViewModel(item, UpdateAction));
                }
            }
            catch (Exception ex)
            {
                // Items already exists at this point, so the message can name its type, and the
                // list keeps any entries added before the failure.
                Logger.Error($"Can't deserialize {textData} to {Items.GetType().Name} -- {ex.Message}");
            }
        }
        #endregion

        #region Binding methods
        /// <summary>
        /// Collapses every item except the one just toggled, which keeps whatever state its Expand
        /// call gave it.
        /// </summary>
        public void UpdateAction(UiFaqItemViewModel vm)
        {
            foreach (var item in Items)
            {
                if (item != vm)
                {
                    item.IsExpanded = false;
                }
            }

            // The FAQ items raise no property notifications of their own, so adding and removing a
            // null entry makes the collection raise change events for bound lists to redraw from.
            Items.Add(null);
            Items.Remove(null);

            RaisePropertyChanged(() => Items);
        }

        private void GoBack()
        {
            _navigationService
                .Close(this);
        }
        #endregion
    }
}
