/*
 * Returns a new, empty DataModel on each call, so instances share no device list or events.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    internal class DummyDataModelFactory : IDataModelFactory
    {
        public IDataModel CreateDataModel()
        {
            return CreateDummyDataModel();
        }

        private static IDataModel CreateDummyDataModel()
        {
            return new DataModel();
        }
    }
}
