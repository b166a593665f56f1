/*
 * Turns core values into resource names: battery icons become "bt" plus the icon name, all
 * lowercased, and instruction images become "instr" plus the position.
 */
using Zenvafen.Ralvolor.Core.Helpers;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public class ResourceHelper : IResourceHelper
    {
        public string BatteryIconPath(string icon)
        {
            return ("bt" + icon).ToLower();
        }

        public string InstrPath(int position)
        {
            return "instr" + position;
        }
    }
}
