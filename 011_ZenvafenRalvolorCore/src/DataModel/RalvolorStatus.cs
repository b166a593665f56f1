/*
 * Device states; Connected is the zero default.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public enum RalvolorStatus
    {
        Connected,
        Connecting,
        Available,
        OutOfRange,
        Operation,
        Disconnected
    }
}
