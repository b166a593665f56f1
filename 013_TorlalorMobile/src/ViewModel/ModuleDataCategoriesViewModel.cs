/*
 * Lists the real-time-data categories of the module in Module and opens the monitor page for a
 * chosen category, passing that category along. Module must be set before the view appears,
 * because OnViewWillAppear reads Module.XvdsModule without a null check. The categories are
 * reloaded on each appearance through a background task.
 */
namespace Torlalor.Mobile.ViewModel
{
	using System.Collections.ObjectModel;
	using System.Threading.Tasks;
	using GalaSoft.MvvmLight.Command;
	using GalaSoft.MvvmLight.Views;
	using Torlalor.Mobile.Model;
	using Dorvodor.Xvds;

	public class ModuleDataCategoriesViewModel : TorlalorViewModel
	{
		private readonly IModuleService moduleService;
		private readonly ILogService log;

		public ModuleDataCategoriesViewModel(IModuleService moduleService, ILogService log)
		{
			Title = Strings.DataMonitoring;
			this.moduleService = moduleService;
			this.log = log;
			this.Categories = new ObservableCollection<CategoryModel>();
		}

		public ModuleModel Module { get; set; }

		public string ModuleDescription
		{
			get
			{
				return this.Module?.Description;
			}
		}

		public string Vin
		{
			get
			{
				return moduleService.Vin;
			}
		}

		public ObservableCollection<CategoryModel> Categories { get; private set; }

		private RelayCommand<CategoryModel> categorySelectedCommand;
		public RelayCommand<CategoryModel> CategorySelectedCommand
		{
			get
			{
				return categorySelectedCommand ?? (categorySelectedCommand = new RelayCommand<CategoryModel>(
					(CategoryModel category) =>
					{
						// A selection is ignored while the monitor page is already current, so it
						// is not navigated to again.
						if (this.NavigationService.CurrentPageKey == "ModuleDataMonitorPageKey")
						{
							return;
						}

						this.NavigationService.NavigateTo("ModuleDataMonitorPageKey", category);
					}
				));
			}
		}

		protected override async void OnViewWillAppear()
		{
			base.OnViewWillAppear();

			Categories = new ObservableCollection<CategoryModel>();
			var categories = await GetCategoriesAsync(Module.XvdsModule);
			foreach (var category in categories)
			{
				Categories.Add(category);
			}
		}

		/// <summary>
		/// GetCategories is enumerated inside Task.Run. The filled list is handed back after the
		/// await, and the caller then adds the items to Categories.
		/// </summary>
		private async Task<System.Collections.Generic.List<CategoryModel>> GetCategoriesAsync(IXvdsModule module)
		{
			var categories = new System.Collections.Generic.List<CategoryModel>();
			await Task.Run(() =>
			{
				foreach (var o in module.GetCategories(XvdsCategoryType.RealTimeData, true))
				{
					categories.Add(new CategoryModel(o));
				}
			});

			return categories;
		}
	}
}
