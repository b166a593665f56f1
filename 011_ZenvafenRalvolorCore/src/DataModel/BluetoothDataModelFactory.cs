/*
 * Implements IDataModelFactory by returning a new DataModel on every CreateDataModel call.
 */
using Zenvafen.Ralvolor.Core.DataModel;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    class BluetoothDataModelFactory : IDataModelFactory
    {
        public IDataModel CreateDataModel()
        {
            return new DataModel();
        }
    }
}
