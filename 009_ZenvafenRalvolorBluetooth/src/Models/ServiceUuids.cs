/*
 * Holds the three service UUID strings, each expanded from a short hex code by
 * UuidConverter.GetUuid once at type initialization, and hands them out together as a list.
 */
using System.Collections.Generic;

namespace Zenvafen.Ralvolor.Bluetooth.Models
{
    public static class ServiceUuids
    {
		public static readonly string RalvolorCommandServiceUuid = UuidConverter.GetUuid("0000");
		public static readonly string RalvolorManagementServiceUuid = UuidConverter.GetUuid("164d");
		public static readonly string RalvolorEventServiceUuid = UuidConverter.GetUuid("5482");

        /// <summary>
        /// Builds a new list on every get, so a caller may add or remove entries without changing
        /// what later reads return.
        /// </summary>
        public static List<string> AsList
        {
            get
            {
                var list = new List<string>();
                list.Add(RalvolorCommandServiceUuid);
                list.Add(RalvolorManagementServiceUuid);
                list.Add(RalvolorEventServiceUuid);
                return list;
            }
        }
    }
}
