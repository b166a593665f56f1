/*
 * Creates an IDataModel; visible only inside this assembly.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    internal interface IDataModelFactory
    {
        IDataModel CreateDataModel();
    }
}
