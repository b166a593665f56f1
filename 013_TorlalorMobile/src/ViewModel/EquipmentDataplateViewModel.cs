/*
 * Builds one flat list from two categories of the engine module, customer information and vehicle
 * OEM information, and keeps the listed values live while the view is shown. Each category
 * contributes a header entry made from its name, followed by its datapoints. On appear the list is
 * rebuilt, each category is loaded off the UI thread, and only then is the handler attached and
 * every entry with an XvdsDatapoint subscribed. On disappear those two steps are undone. Incoming
 * values are matched by reference, applied through Dispatcher, and announced with ValueChanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.Model;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.ViewModel
{
	public class EquipmentDataplateViewModel : TorlalorViewModel
	{
		public event System.EventHandler<DatapointModel> ValueChanged;

		private const string customerInformation = "Customer_Information";
		private const string vehicleOemInformation = "Vehicle_OEM_Information";

		private readonly IModuleService moduleService;
		private readonly ILogService log;
		IXvdsModule equipmentModule;


		public EquipmentDataplateViewModel(IModuleService moduleService, ILogService log)
		{
			Title = Strings.EquipmentDataplate;
			this.moduleService = moduleService;
			this.log = log;
			this.Datapoints = new ObservableCollection<DatapointModel>();
		}

		public ObservableCollection<DatapointModel> Datapoints { get; private set; }

		public string Vin
		{
			get
			{
				return moduleService.Vin;
			}
		}

		protected override async void OnViewWillAppear()
		{
			base.OnViewWillAppear();

			// The list is recreated on every appearance so entries from an earlier appearance are
			// not added a second time.
			this.Datapoints = new ObservableCollection<DatapointModel>();

			equipmentModule = moduleService.GetEngineModule();

			if (equipmentModule != null)
			{
				var customerInfoDatapoints = await GetDatapointsAsync(equipmentModule, customerInformation);
				if (customerInfoDatapoints.Count > 0)
				{
					foreach (var dp in customerInfoDatapoints)
					{
						Datapoints.Add(dp);
					}
				}
				else
				{
					Datapoints.Add(new DatapointModel(string.Empty));
				}

				var oemInfoDatapoints = await GetDatapointsAsync(equipmentModule, vehicleOemInformation);
				if (oemInfoDatapoints.Count > 0)
				{
					foreach (var dp in oemInfoDatapoints)
					{
						Datapoints.Add(dp);
					}
				}
				else
				{
					Datapoints.Add(new DatapointModel(string.Empty));
				}
			}

			// With no engine module nothing is subscribed. OnViewWillDisappear checks the same
			// field, so attaching and detaching stay paired.
			if (equipmentModule == null)
			{
				return;
			}

			equipmentModule.DatapointReceived += this.XvdsModule_DatapointReceived;
			SubscribeDatapoints();
		}

		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();
			if (equipmentModule == null)
			{
				return;
			}

			// The unsubscribe set is taken from the current Datapoints. It therefore matches what
			// was subscribed only if the list has not been replaced since OnViewWillAppear.
			UnsubscribeDatapoints();
			equipmentModule.DatapointReceived -= this.XvdsModule_DatapointReceived;
		}

		/// <summary>
		/// The header label is the symbolic name with underscores turned into spaces and
		/// upper-cased, so "Customer_Information" becomes "CUSTOMER INFORMATION". The category is
		/// matched ignoring case, and SingleOrDefault throws if two categories match. A missing
		/// category yields a list holding only the header.
		/// </summary>
		private async Task<List<DatapointModel>> GetDatapointsAsync(IXvdsModule module, string categorySymbName)
		{
			var datapointModels = new List<DatapointModel>();

			await Task.Run(() =>
				{
					datapointModels.Add(new DatapointModel(categorySymbName.Replace('_', ' ').ToUpper()));

					var category = module.GetCategories(XvdsCategoryType.All, true).SingleOrDefault(o =>
						o.SymbolicName.Equals(categorySymbName, System.StringComparison.OrdinalIgnoreCase));
					if (category != null)
					{
						foreach (var dp in category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true))
						{
							var dpModel = new DatapointModel(dp);
							datapointModels.Add(dpModel);
						}
					}
				});

			return datapointModels;
		}

		private void SubscribeDatapoints()
		{
			var datapoints = Datapoints
				.Where(o => o.XvdsDatapoint != null)
				.Select(o => o.XvdsDatapoint)
				.ToList();

			equipmentModule.SubscribeDatapoints(datapoints);
		}

		private void UnsubscribeDatapoints()
		{
			var datapoints = Datapoints
				.Where(o => o.XvdsDatapoint != null)
				.Select(o => o.XvdsDatapoint)
				.ToList();

			equipmentModule.UnsubscribeDatapoints(datapoints);
		}

		private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			log.WriteLine(string.Format("EquipmentDataplateViewModel.DatapointReceived: {0}, Value='{1}'",
				e.Datapoint.LongDescription, e.Datapoint.Value));
			// Matching is by reference to the XvdsDatapoint. SingleOrDefault throws if the same
			// datapoint is listed twice, and updates for unlisted datapoints are ignored.
			var dpModel = Datapoints.SingleOrDefault(o => o.XvdsDatapoint == e.Datapoint);
			if (dpModel != null)
			{
				Dispatcher.Invoke(new System.Action(() =>
					{
						dpModel.Value = e.Datapoint.Value;
						ValueChanged?.Invoke(this, dpModel);
					}));
			}
		}
	}
}
