/*
 * Json.NET converter for members declared as IList<Tt>. Reading parses a JSON array into List<T>,
 * then casts each element to Tt and collects the results into a new List<Tt>.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Express.MobileApi.Dto.Converters
{
    public class CollectionEntityConverter<T, Tt> : JsonConverter
        where T : Tt
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(IList<Tt>);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            serializer.Deserialize<List<T>>(reader).Cast<Tt>().ToList();

        /// <summary>
        /// Writing uses IList&lt;T&gt; as the declared type.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => serializer.Serialize(writer, value, typeof(IList<T>));
    }
}
