/*
 * Turns raw J1939 payload bytes into text fields: component identification is split on '*' into
 * make, model and serial number, and a VIN is cut at the first zero byte and then at the first
 * '*'.
 */
using System;
using System.Linq;
using System.Text;
using Dorvodor.Vehicle;

namespace Dorvodor.AutoId.Lite.Common
{
    class CommonParser
    {
        public static ComponentInformation GetComponentId(byte[] componentArray)
        {
            ComponentInformation returnedValue = new ComponentInformation();

            var parsedComponent = Encoding.UTF8.GetString(componentArray, 0, componentArray.Length).Split('*');

            // Split always returns at least one piece, so Make is always set; "A*B" gives Make A,
            // Model B and an empty serial number.
            returnedValue.Make = parsedComponent.Length >= 1 ? parsedComponent[0] : string.Empty;
            returnedValue.Model = parsedComponent.Length > 1 ? parsedComponent[1] : string.Empty;
            returnedValue.SerialNumber = parsedComponent.Length > 2 ? parsedComponent[2] : string.Empty;

            return returnedValue;
        }

        public static Vin GetVin(byte[] vinArray)
        {
            if (vinArray == null)
                return null;

            // Drops everything from the first zero byte on, so "X1*" followed by zeros yields
            // "X1".
            vinArray = vinArray.TakeWhile(b => b != 0).ToArray();
            var parsedVin = Encoding.UTF8.GetString(vinArray, 0, vinArray.Length).Split('*');

            return new Vin {VinString = parsedVin.Length >= 1 ? parsedVin[0] : string.Empty};
        }
    }
}
