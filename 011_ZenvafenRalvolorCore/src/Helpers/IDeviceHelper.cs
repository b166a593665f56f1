/*
 * Declares device facts: whether it is a tablet, and its name.
 */
namespace Zenvafen.Ralvolor.Core.Helpers
{
       public interface IDeviceHelper
       {
              bool IsTablet { get; }

              string GetDeviceName();
       }
}
