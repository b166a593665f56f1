namespace Torlalor.Mobile.ViewModel
{
	using System.Collections.Generic;
	using Dorvodor.Xvds;
	using Model;

	public partial class DiagTestCylinderCutoutViewModel
	{
		/// <summary>
		/// The live values shown beside the cylinders: the datapoints of the datapoint categories
		/// that hold the test's VDSID.
		/// </summary>
		private List<DatapointModel> GetDatapoints()
		{
			List<DatapointModel> models = new List<DatapointModel>();
			IXvdsDatapoint testDatapoint = this.Test.XvdsModule.CreateDatapoint(this.vdsid);

			foreach (IXvdsCategory category in testDatapoint.GetContainerCategories(XvdsCategoryType.Datapoint))
			{
				foreach (IXvdsDatapoint datapoint in category.GetDatapoints())
				{
					datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
					datapoint.UpdateDescriptions();

					DatapointModel model = new DatapointModel(datapoint)
					{
						Value = datapoint.Value
					};

					models.Add(model);
				}
			}

			return models;
		}
	}
}
