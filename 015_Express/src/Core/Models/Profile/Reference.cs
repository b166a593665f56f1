/*
 * Reference-person data with phone, company and title strings and a reference type list item.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Profile
{
    public class Reference : IReference
    {
        public string BusinessPhone { get; set; }
        public string Company { get; set; }
        public string Ext { get; set; }
        public string HomePhone { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string PositionTitle { get; set; }

        /// <summary>
        /// Names ListItem as the concrete type Json.NET builds for the IListItem reference type
        /// when reading JSON.
        /// </summary>
        [JsonConverter(typeof(InterfaceTypeConverter<ListItem>))]
        public IListItem ReferenceType { get; set; }
    }
}
