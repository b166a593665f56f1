using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
	/// <summary>
	/// Provides a view model for a fault detail.
	/// </summary>
	public class ModuleFaultDetailViewModel : TorlalorViewModel
	{
		/// <summary>
		/// UDI numbers passed to GetDatapoints; together they form the datapoints shown beside
		/// every fault.
		/// </summary>
		private const int UdiKeyswitchOff = 28;
		private const int UdiEngineRunTime = 10;
		private const int UdiEcmTime = 1942;

		private readonly IModuleService moduleService;
		private bool readingFreezeFrame;

		/// <summary>
		/// True from the appear handler to the disappear handler, so reads that end after the view
		/// is hidden subscribe nothing.
		/// </summary>
		private bool shown;

		/// <summary>
		/// Array of UDIs associated with any fault.
		/// </summary>
		private static int[] associatedUdis =
		{
			UdiEcmTime,
			UdiEngineRunTime,
			UdiKeyswitchOff,
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleFaultDetailViewModel"/> class.
		/// </summary>
		/// <param name="moduleService">The module service.</param>
		public ModuleFaultDetailViewModel(
			IModuleService moduleService)
		{
			this.moduleService = moduleService;

			this.Datapoints = new ObservableCollection<DatapointModel>();
			this.FreezeFrameDatapoints = new ObservableCollection<FreezeFrameDatapoint>();
			this.Title = Strings.FaultDetails;
		}

		/// <summary>
		/// Occurs when a datapoint value has changed.
		/// </summary>
		public event EventHandler<DatapointModel> ValueChanged;

		/// <summary>
		/// Gets or sets the fault.
		/// </summary>
		/// <value>The fault.</value>
		public FaultModel Fault { get; set; }

		/// <summary>
		/// Gets the vehicle identification number.
		/// </summary>
		/// <value>The vehicle identification number.</value>
		public string Vin
		{
			get { return this.moduleService.Vin; }
		}

		/// <summary>
		/// Gets the list of datapoints related to the fault.
		/// </summary>
		/// <value>The datapoints.</value>
		public ObservableCollection<DatapointModel> Datapoints { get; private set; }

		/// <summary>
		/// Gets the list of freeze frame datapoints that allow comparison between the
		/// data recorded when the fault occurred and the data currently recorded.
		/// </summary>
		/// <value>The list of freeze frame datapoints.</value>
		public ObservableCollection<FreezeFrameDatapoint> FreezeFrameDatapoints { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the freeze frame datapoints are currently being read.
		/// </summary>
		/// <value><c>true</c> if currently reading freeze frame datapoints; otherwise, <c>false</c>.</value>
		public bool ReadingFreezeFrame
		{
			get { return this.readingFreezeFrame; }
			set { Set(ref this.readingFreezeFrame, value); }
		}

		/// <summary>
		/// Called before the view is about to become visible.
		/// </summary>
		protected override async void OnViewWillAppear()
		{
			base.OnViewWillAppear();
			this.shown = true;

			// Returning from a page pushed on top of this one leaves the page key unchanged, so
			// the datapoints and freeze frames already loaded are kept instead of being read
			// again.
			if (NavigationService.CurrentPageKey != "ModuleFaultDetailPageKey")
			{
				// create a new ObservableCollection of Datapoints
				this.Datapoints = new ObservableCollection<DatapointModel>();

				// create a new ObservableCollection of FreezeFrameDatapoints
				this.FreezeFrameDatapoints = new ObservableCollection<FreezeFrameDatapoint>();

				// populate the collection of Datapoints
				var datapoints = await this.GetDatapointsAsync();
				foreach (var datapoint in datapoints)
				{
					this.Datapoints.Add(datapoint);
				}

				// populate the collection of FreezeFrameDatapoints based on the FaultModel.XvdsFault
				this.ReadingFreezeFrame = true;
				// Awaited only after the live datapoints are loaded, so ReadingFreezeFrame is true
				// only during the freeze-frame read.
				var freezeFrameDatapoints = await this.GetFreezeFrameDatapointsAsync(this.Fault.XvdsFault);
				foreach (var datapoint in freezeFrameDatapoints)
				{
					this.FreezeFrameDatapoints.Add(datapoint);
				}
				this.ReadingFreezeFrame = false;
			}

			// Runs after the awaits, on every appearance whose view is still shown, so subscription
			// covers whatever Datapoints holds at that moment; the disappear handler must undo
			// exactly this. A view shown again while the reads were awaited was subscribed already,
			// so the handler is detached first and attached once.
			if (!this.shown)
			{
				return;
			}

			this.Fault.XvdsFault.Module.DatapointReceived -= XvdsModule_DatapointReceived;
			this.Fault.XvdsFault.Module.DatapointReceived += XvdsModule_DatapointReceived;
			this.SubscribeDatapoints();
		}

		/// <summary>
		/// Called before the view is about to be hidden.
		/// </summary>
		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();
			this.shown = false;

			this.UnsubscribeDatapoints();
			this.Fault.XvdsFault.Module.DatapointReceived -= XvdsModule_DatapointReceived;
		}

		private async Task<List<DatapointModel>> GetDatapointsAsync()
		{
			var datapointModels = new List<DatapointModel>();

			await Task.Run(() =>
			{
				// Null entries are dropped; a UDI the module does not expose can come back as
				// null.
				var datapoints = this.Fault.XvdsFault.Module.GetDatapoints(associatedUdis).Where(o => o != null);
				foreach (var datapoint in datapoints)
				{
					// update the datapoints longdescription and shortdescriptions to the desired units
					datapoint.UpdateAttributes(DatapointAttributes.None);
					// Descriptions are refreshed before the model is built so it captures text in
					// the units in use.
					datapoint.UpdateDescriptions();

					var datapointModel = new DatapointModel(datapoint)
					{
						Value = datapoint.Value,
					};

					datapointModels.Add(datapointModel);
				}
			});

			return datapointModels;
		}

		private void SubscribeDatapoints()
		{
			// take the list of related datapoints and cast them to IXvdsDatapoint objects
			var datapoints = this.Datapoints.Where(o => o.XvdsDatapoint != null).Select(o => o.XvdsDatapoint).ToList();

			// subscribe to the list of datapoints
			this.Fault.XvdsFault.Module.SubscribeDatapoints(datapoints);
		}

		/// <summary>
		/// Builds the same list SubscribeDatapoints used, so it must run before Datapoints is
		/// replaced.
		/// </summary>
		private void UnsubscribeDatapoints()
		{
			// take the list of related datapoints and cast them to IXvdsDatapoint objects
			var datapoints = this.Datapoints.Where(o => o.XvdsDatapoint != null).Select(o => o.XvdsDatapoint).ToList();

			// unsubscribe from the list of datapoints
			this.Fault.XvdsFault.Module.UnsubscribeDatapoints(datapoints);
		}

		private async Task<List<FreezeFrameDatapoint>> GetFreezeFrameDatapointsAsync(IXvdsFaultCode faultCode)
		{
			var freezeFrameDatapoints = new List<FreezeFrameDatapoint>();
			await Task.Run(() =>
			{
				// NOTE: 16 bytes is an arbitrary size chosen based on client app using 15 for sizing
				// buffer and that RP1210 is known to crash if you give it a 3-byte buffer
				var dataBuffer = new Byte[16];
				// Passed by ref; the command rewrites it with the number of bytes returned, and a
				// zero ends the frame loop.
				var dataBufferSize = (Int16)dataBuffer.Length;
				bool result = false;
				int categoryId;

				// The key is group, fault and key joined by '§', with the frame index appended;
				// for example group 1, fault 2, key 3 gives frame 0 as "1§2§3§0".
				var fcKeyStr = String.Format("{0}§{1}§{2}", faultCode.GroupId, faultCode.FaultId, faultCode.Key);
				var frameKeyStr = new StringBuilder(fcKeyStr);
				// request frame "0" first
				var frameKey = 0;
				frameKeyStr.AppendFormat("§{0}", frameKey);
				faultCode.Module.RunVehicleAppCommand(VehicleAppCommand.GetFreezeFrameCategoryIdByIndex, frameKeyStr, dataBuffer, ref dataBufferSize, ref result);

				// there may be multiple freeze-frames, in which case the vehicle application will repeat the return for each frame key (until it decides it has emptied its collection)
				// first get the updated list of XVDS Category objects associated with the fault code object
				while (result && dataBufferSize > 0)
				{
					// get the XvdsCategoryId for the returned categoryId
					categoryId = dataBuffer[0];
					var category = faultCode.Module.GetCategoryById(categoryId);

					// if the category is valid, then for each XvdsDatapoint in the category's DatapointCollection, add to a list of FreezeFrameDatapoints object
					if(null != category)
					{
						var datapoints = category.GetDatapoints(DatapointAttributes.None);
						// The first frame that yields a category creates the rows with FirstValue;
						// each later frame only overwrites LastValue, so with three frames
						// LastValue holds frame 2.
						if (freezeFrameDatapoints.Count == 0)
						{
							// create a new model
							foreach (var datapoint in datapoints)
							{
								var datapointModel = new FreezeFrameDatapoint(datapoint.LongDescription)
								{
									FirstValue = datapoint.Value,
								};
								freezeFrameDatapoints.Add(datapointModel);
							}
						}
						else
						{
							// update the listed models
							foreach (var datapoint in datapoints)
							{
								// Rows are matched by long description, so a datapoint absent from
								// the first frame is never shown, and duplicate descriptions would
								// make SingleOrDefault throw.
								var datapointModel = freezeFrameDatapoints.SingleOrDefault(o => o.Description == datapoint.LongDescription);
								if (datapointModel != null)
								{
									datapointModel.LastValue = datapoint.Value;
								}
							}
						}
					}

					// then request next frame without moving forward in the command queue
					frameKeyStr = new StringBuilder(fcKeyStr);
					frameKeyStr.AppendFormat("§{0}", ++frameKey);
					faultCode.Module.RunVehicleAppCommand(VehicleAppCommand.GetFreezeFrameCategoryIdByIndex, frameKeyStr, dataBuffer, ref dataBufferSize, ref result);
				}
			});

			return freezeFrameDatapoints;
		}

		private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			// if the datapoint has already been added to the model, then update its value
			var datapoint = this.Datapoints.SingleOrDefault(o => o.XvdsDatapoint == e.Datapoint);
			if (datapoint != null)
			{
				this.Dispatcher.Invoke(() =>
					{
						datapoint.Value = e.Datapoint.Value;
						this.ValueChanged?.Invoke(this, datapoint);
					});
			}
		}
	}
}
