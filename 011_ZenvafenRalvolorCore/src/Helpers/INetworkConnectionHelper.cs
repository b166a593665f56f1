/*
 * Declares one method that reports a network connection check as a boolean.
 */
namespace Zenvafen.Ralvolor.Core.Helpers
{
       public interface INetworkConnectionHelper
       {
              bool CheckNetworkConnection();
       }
}
