using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// A category of an xVDS module and the datapoints in it.
    /// </summary>
    public interface IXvdsCategory
    {
        IXvdsModule Module { get; }

        string Description { get; }

        string SymbolicName { get; }

        XvdsCategoryType Type { get; }

        IXvdsDatapoint CreateDatapoint(uint id);

        IList<IXvdsDatapoint> GetDatapoints();

        IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes);

        IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes, bool visibleOnly, bool enabledOnly);

        bool Select();
    }
}
