/*
 * Json.NET converter that lets a member typed as the interface Tt be read as the concrete class T,
 * since Json.NET cannot create an interface instance by itself.
 */
using System;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Converters
{
    /// <summary>
    /// The entity converter.
    /// </summary>
    /// <typeparam name="T">Implementation type</typeparam>
    /// <typeparam name="Tt">Interface type</typeparam>
    public class EntityConverter<T, Tt> : JsonConverter where T : Tt
    {
        /// <summary>
        /// Matches only the exact interface type, not T or any other implementation.
        /// </summary>
        public override bool CanConvert(Type objectType) => objectType == typeof(Tt);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            serializer.Deserialize<T>(reader);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            serializer.Serialize(writer, value, typeof(T));
    }
}
