using System.Collections.Generic;
using System;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.Extensions;
using Express.ViewModels.Profile;

namespace Express.ViewModels.Profile.About
{
	[ScreenName("Version Information")]
	public class VersionInformationViewModel : BaseViewModel
	{
		private readonly IPlatformProviderService _platformProvider;

		private List<ListItemViewModel> _items;

		public ICommand GoBackCommand { get; private set; }

		/// <summary>
		/// A new command object is created each time the property is read, and the navigation task
		/// it starts is not awaited.
		/// </summary>
		public ICommand ShowEulaCommand => new MvxCommand(() => _navigationService.Navigate<EulaViewModel>());

		public string AppName => GetTranslation("ExpressProfessionalsApplication");

		public string CopyNote => GetCopyNote();

		public string VersionText => GetTranslation("VersionText");

		public string Title => GetTranslation("VersionInformation");

		public string Version
		{
			get
			{
				// When the provider reports failure, a translated fallback replaces the "label:
				// number" text.
				if (_platformProvider.TryGetVersionNumber(out string versionNumber))
				{
					return $"{VersionText}: {versionNumber}";
				}
				else
				{
					return GetTranslation("CantGetAppVersion");
				}
			}
		}

		public VersionInformationViewModel(
			IDataContext dataContext,
			ILogger logger, IAnalyticsService tracker,
			ISettingsService settingsService,
			IParameterService parameterService,
			IProcessHUDService processHUDService,
			IMvxNavigationService navigationService,
			IPlatformProviderService platformProvider
		) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
		{
			_platformProvider = platformProvider;

			GoBackCommand = new MvxCommand(GoBack);

			// Starts with an empty list, so bindings never get null.
			Items = new List<ListItemViewModel>();
		}

		/// <summary>
		/// Gets or sets items for the list
		/// </summary>
		public List<ListItemViewModel> Items
		{
			// The setter raises a change for Items only when a whole new list is assigned; adding
			// to the current list raises nothing.
			get { return _items; }
			set
			{
				_items = value;
				RaisePropertyChanged(() => Items);
			}
		}

		private void GoBack()
		{
			_navigationService.Close(this);
		}

		private ListItemViewModel CreateListItemViewModel<TViewModel>(string title) where TViewModel : BaseViewModel
		{
			// The async lambda is stored as an Action, so MvxCommand starts it without awaiting
			// it. Errors from opening TViewModel as a child go through
			// ExecuteInCatchBlockWithErrorHandling.
			Action goToTargetScreen = async () =>
				await ExecuteInCatchBlockWithErrorHandling(
					async () => await ShowViewModelAsChild<TViewModel>());

			return new ListItemViewModel
			{
				Title = title,
				IsHighlighted = false,
				CanSelect = true,
				Indicator = ListItemIndicator.DetailsNoIdent,
				SelectionCommand = new MvxCommand(goToTargetScreen),
				SelectionStyle = ListItemSelectionStyle.Default,
			};
		}

		private string GetCopyNote()
		{
			// The year comes from the device's local clock each time CopyNote is read.
			string currentYear = DateTime.Now.Year.ToString();

			return $"© {currentYear} {GetTranslation("CopyrightNote")}";
		}
	}
}
