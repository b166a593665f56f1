using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
	/// <summary>
	/// Provides a view model for module data monitoring.
	/// </summary>
	public class ModuleDataMonitorViewModel : TorlalorViewModel
	{
		private readonly IModuleService moduleService;
		private readonly ILogService log;
		private RelayCommand<DatapointModel> datapointSelectedCommand;
		private CategoryModel category;
		private bool categoryChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleDataMonitorViewModel"/> class.
		/// </summary>
		/// <param name="moduleService">The module service.</param>
		/// <param name="log">The log.</param>
		public ModuleDataMonitorViewModel(IModuleService moduleService, ILogService log)
		{
			this.moduleService = moduleService;
			this.log = log;

			this.Datapoints = new ObservableCollection<DatapointModel>();
			this.Title = Strings.DataMonitoring;
		}

		/// <summary>
		/// Occurs when a datapoint value has changed.
		/// </summary>
		public event EventHandler<DatapointModel> ValueChanged;

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		/// <value>The category.</value>
		public CategoryModel Category
		{
			get { return this.category; }
			// Set only flags a change when the value differs, so re-opening the same category
			// keeps the loaded datapoints.
			set { if (Set(ref this.category, value)) { this.categoryChanged = true; } }
		}

		/// <summary>
		/// Gets the module's description.
		/// </summary>
		/// <value>The module's description.</value>
		public string ModuleDescription
		{
			get { return this.Category?.XvdsCategory.Module.Name; }
		}

		/// <summary>
		/// Gets the vehicle identification number.
		/// </summary>
		/// <value>The vehicle identification number.</value>
		public string Vin
		{
			get { return this.moduleService.Vin; }
		}

		/// <summary>
		/// Gets the datapoints for the module.
		/// </summary>
		/// <value>The datapoints.</value>
		public ObservableCollection<DatapointModel> Datapoints { get; private set; }

		/// <summary>
		/// Gets the datapoint selected command.
		/// </summary>
		/// <value>The datapoint selected command.</value>
		public RelayCommand<DatapointModel> DatapointSelectedCommand
		{
			get
			{
				return this.datapointSelectedCommand ?? (this.datapointSelectedCommand = new RelayCommand<DatapointModel>((datapoint) =>
				{
					if (NavigationService.CurrentPageKey == "ModuleDataMonitorDetailPageKey")
					{
						// ignore multiple taps on same row
						return;
					}

					this.NavigationService.NavigateTo("ModuleDataMonitorDetailPageKey", datapoint);
				}));
			}
		}

		/// <summary>
		/// Called before the view is about to become visible.
		/// </summary>
		protected override async void OnViewWillAppear()
		{
			base.OnViewWillAppear();

			// The flag is cleared before the await so a second appearance during loading does not
			// start another load.
			if (this.categoryChanged)
			{
				this.categoryChanged = false;

				// create a new ObservableCollection of Datapoints
				this.Datapoints = new ObservableCollection<DatapointModel>();

				// populate the collection of Datapoints
				var datapoints = await this.GetDatapointsAsync(Category.XvdsCategory);
				foreach (var datapoint in datapoints)
				{
					this.Datapoints.Add(datapoint);
				}
			}

			// subscribe to any datapoints with data
			this.Category.XvdsCategory.Module.DatapointReceived -= XvdsModule_DatapointReceived;
			this.Category.XvdsCategory.Module.DatapointReceived += XvdsModule_DatapointReceived;
			this.SubscribeDatapoints();
		}

		/// <summary>
		/// Called before the view is about to be hidden.
		/// </summary>
		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();

			this.UnsubscribeDatapoints();
			this.Category.XvdsCategory.Module.DatapointReceived -= XvdsModule_DatapointReceived;
		}

		private async Task<List<DatapointModel>> GetDatapointsAsync(IXvdsCategory category)
		{
			var datapointModels = new List<DatapointModel>();

			await Task.Run(() =>
			{
				// A null category yields an empty list rather than an exception.
				if (category != null)
				{
					// Both attribute sets are requested so each row carries descriptions plus
					// source and destination data.
					var datapoints = category.GetDatapoints(DatapointAttributes.None | DatapointAttributes.ValueWithUnits, true, true);
					foreach (var datapoint in datapoints)
					{
						var datapointModel = new DatapointModel(datapoint)
						{
							Value = datapoint.Value,
						};

						datapointModels.Add(datapointModel);
					}
				}
			});

			return datapointModels;
		}

		private void SubscribeDatapoints()
		{
			// take the list of related datapoints and cast them to IXvdsDatapoint objects
			var datapoints = this.Datapoints.Where(o => o.XvdsDatapoint != null).Select(o => o.XvdsDatapoint).ToList();

			// subscribe to the list of datapoints
			this.Category.XvdsCategory.Module.SubscribeDatapoints(datapoints);
		}

		/// <summary>
		/// Uses the current Datapoints, so it must run before a category change replaces the
		/// collection, or the old datapoints stay subscribed.
		/// </summary>
		private void UnsubscribeDatapoints()
		{
			// take the list of related datapoints and cast them to IXvdsDatapoint objects
			var datapoints = this.Datapoints.Where(o => o.XvdsDatapoint != null).Select(o => o.XvdsDatapoint).ToList();

			// unsubscribe from the list of datapoints
			this.Category.XvdsCategory.Module.UnsubscribeDatapoints(datapoints);
		}

		private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			// Logged for every received datapoint, even those not shown in this view.
			log.WriteLine(String.Format("ModuleDataMonitorViewModel_DatapointReceived: {0}, EnglishValue='{1}', MetricValue='{2}', DisplayValue='{3}'",
				e.Datapoint.LongDescription,
				e.Datapoint.EnglishValue,
				e.Datapoint.MetricValue,
				e.Datapoint.Value));

			// if the datapoint has already been added to the model, then update its value
			var datapoint = this.Datapoints.SingleOrDefault(o => o.XvdsDatapoint == e.Datapoint);
			if (datapoint != null)
			{
				// Only Value and the event hop to the UI thread; the lookup runs on the event's
				// thread.
				this.Dispatcher.Invoke(() =>
					{
						datapoint.Value = e.Datapoint.Value;
						this.ValueChanged?.Invoke(this, datapoint);
					});
			}
		}
	}
}
