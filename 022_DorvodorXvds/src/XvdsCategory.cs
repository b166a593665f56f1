/*
 * Represents one category of a module's datapoints and turns it into datapoint objects by querying
 * the API. GetDatapoints finds the category by its index or, when the index is negative, by its
 * id. It reads the datapoint ids into a buffer, filters them by visible and enabled status, and
 * builds a datapoint for each one kept. Equality and hashing rest only on the owning module and
 * the symbolic name, so instances with different indexes or ids still compare equal.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
	public class XvdsCategory : IXvdsCategory
	{
		#region Constants

		/// <summary>
		/// Negative sentinel; GetDatapoints skips the id-based lookup whenever categoryId is
		/// negative.
		/// </summary>
		public const int InvalidCategoryId = -1;

		#endregion Constants

		#region Constructors

		internal XvdsCategory(IXvdsModule module, IXvdsApi xvdsApi, string description, string symbolicName, short vehicleIndex, short categoryIndex, int categoryId, XvdsCategoryType type)
		{
			this.module = module;
			this.xvdsApi = xvdsApi;

			this.description = description;
			this.symbolicName = symbolicName;
			this.vehicleIndex = vehicleIndex;
			this.categoryIndex = categoryIndex;
			this.categoryId = categoryId;
			this.type = type;
		}

		#endregion Constructors

		#region Public Properties

		public int CategoryId
		{
			get
			{
				return categoryId;
			}
		}

		public short CategoryIndex
		{
			get
			{
				return categoryIndex;
			}
		}

		public IXvdsModule Module
		{
			get
			{
				return module;
			}
		}

        public string Description
        {
            get
            {
                return description;
            }
        }

		public string SymbolicName
		{
			get
			{
				return symbolicName;
			}
		}

		public XvdsCategoryType Type
		{
			get
			{
				return type;
			}
		}

		public short VehicleIndex
		{
			get
			{
				return vehicleIndex;
			}
		}

		#endregion Public Properties

		#region Public Methods

		public IXvdsDatapoint CreateDatapoint(uint id)
		{
			return new XvdsDatapoint(this, xvdsApi, id);
		}

		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null)
			{
				return false;
			}

			// If parameter cannot be cast to XvdsCategory return false.
			XvdsCategory c = obj as XvdsCategory;
			if ((c as object) == null)
			{
				return false;
			}

			// Return true if the fields match
			return c == this;
		}

        /// <summary>
        /// Compares the module by reference and the symbolic name by string value, the same rule as
        /// the == operator; description, indexes, id and type are ignored.
        /// </summary>
        public bool Equals(XvdsCategory category)
		{
            // If parameter is null return false.
            if (category == null)
            {
                return false;
            }

			return module == category.module && symbolicName == category.symbolicName;
		}

		/// <summary>
		/// Defaults to no extra attributes and keeps only datapoints that are both visible and
		/// enabled.
		/// </summary>
		public IList<IXvdsDatapoint> GetDatapoints()
		{
			return GetDatapoints(DatapointAttributes.None, true, true);
		}

		public IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes)
		{
			return GetDatapoints(attributes, true, true);
		}

		public IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes, bool visibleOnly, bool enabledOnly)
		{
			short result;

			// Starts at 1 so the id-based path below first asks for a single id.
			short count = 1;
			short idExtension;
			bool enabled;
			bool visible;
			uint id;
			uint[] datapointIDs = null;
			List<IXvdsDatapoint> datapoints = new List<IXvdsDatapoint>();

			// A non-negative index wins; the id is used only when the index is negative.
			if (categoryIndex >= 0)
			{
				result = xvdsApi.WI_GetCategoryDatapointCount(module.Handle, vehicleIndex, categoryIndex, out count);

				if (result != 0)
				{
					return datapoints;
				}

				datapointIDs = new uint[count];
				result = xvdsApi.WI_GetCategoryDPIDsByIndex(module.Handle, vehicleIndex, categoryIndex, datapointIDs, ref count);
			}
            else if (datapointIDs == null && categoryId >= 0)
            {
                datapointIDs = new uint[count];
                // This first call uses a one-element buffer; on result 21 the buffer is
                // reallocated to the count written back through ref, and the call is repeated in
                // either case.
                result = xvdsApi.WI_GetCategoryDPs(module.Handle, vehicleIndex, categoryId, datapointIDs, ref count, out idExtension);

				if (result == 21)
				{
                    datapointIDs = new uint[count];
				}

                result = xvdsApi.WI_GetCategoryDPs(module.Handle, vehicleIndex, categoryId, datapointIDs, ref count, out idExtension);
			}

			// Reached when both index and id are negative: no query was made and the list comes
			// back empty.
			if (datapointIDs == null)
			{
				return datapoints;
			}

			for (short i = 0; i < count; ++i)
			{
				id = datapointIDs[i];
				result = xvdsApi.WI_GetDPStatus(module.Handle, id, out visible, out enabled);

				// A false flag turns its filter off; e.g. visibleOnly false with enabledOnly true
				// keeps every enabled datapoint, visible or not.
				if ((!visibleOnly || visible) && (!enabledOnly || enabled))
				{
					var datapoint = CreateDatapoint(id);
					datapoint.UpdateDescriptions();
					datapoint.UpdateAttributes(attributes);
					datapoints.Add(datapoint);
				}
			}

			return datapoints;
		}

		/// <summary>
		/// Equal categories share module and symbolic name, so they hash alike; the handle is
		/// shifted 16 bits left before the XOR, and a null name contributes 0.
		/// </summary>
		public override int GetHashCode()
		{
			return ((module.Handle << 16) ^ (symbolicName != null ? symbolicName.GetHashCode() : 0));
		}

		/// <summary>
		/// Only a zero result from the notify call makes the module select this category, and only
		/// that case returns true.
		/// </summary>
		public bool Select()
		{
			var result = xvdsApi.WI_CategorySelectionNotify(module.Handle, symbolicName);

			if (result == 0)
			{
				module.SelectCategory(this);
			}

			return result == 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: ModuleHandle={1}, SymbolicName={2}", base.ToString(), module.Handle, symbolicName);
        }

        #endregion Public Methods

        #region Operators

        public static bool operator ==(XvdsCategory category1, XvdsCategory category2)
        {
			// If both are null, or both are same instance, return true.
            if (ReferenceEquals(category1, category2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if ((category1 as object) == null || (category2 as object) == null)
            {
                return false;
            }

			// Return true if the fields match
            return category1.module == category2.module && category1.symbolicName == category2.symbolicName;
        }

        public static bool operator !=(XvdsCategory category1, XvdsCategory category2)
        {
            return !(category1 == category2);
        }

        #endregion Operators

        #region Private Fields

        private readonly IXvdsModule module;

        private readonly IXvdsApi xvdsApi;

        private readonly int categoryId;

        private short vehicleIndex;

        private short categoryIndex;

        private string description;

		private string symbolicName;

		private XvdsCategoryType type;

		#endregion Private Fields

	};
}
