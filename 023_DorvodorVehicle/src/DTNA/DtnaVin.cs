using System;

namespace Dorvodor.Vehicle.DTNA
{
    /// <summary>
    /// Recognises vehicles built by Daimler Trucks North America from the make the VIN's
    /// manufacturer code stands for.
    /// </summary>
    public static class DtnaVin
    {
        private static readonly string[] DtnaMakes = { "Freightliner", "Western Star Trucks", "Sterling", "Thomas" };

        public static bool IsDtnaVin(string vinString)
        {
            var manufacturer = Vin.GetManufacturer(vinString);
            foreach (var make in manufacturer.Split(','))
            {
                if (Array.IndexOf(DtnaMakes, make) >= 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
