/*
 * Maps a battery icon name or an integer position to path strings.
 */
namespace Zenvafen.Ralvolor.Core.Helpers
{
       public interface IResourceHelper
       {
              string BatteryIconPath(string icon);

              string InstrPath(int position);
       }
}
