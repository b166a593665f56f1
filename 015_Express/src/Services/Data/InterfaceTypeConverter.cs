/*
 * Newtonsoft.Json converters that read interface-typed members by deserializing a fixed concrete
 * type, either as a single object or as a list whose items are exposed through the interface.
 * Writing serializes the value as it is.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.Services.Data
{
	public class InterfaceTypeConverter<TImplementation> : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return true;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// objectType is ignored, so the JSON is always read as TImplementation.
			return serializer.Deserialize<TImplementation>(reader);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value);
		}
	}

	public class InterfaceListTypeConverter<TInterface, TImplementation> : JsonConverter where TImplementation : TInterface
	{
		public override bool CanConvert(Type objectType)
		{
			return true;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null gives null. Otherwise each item is cast through object to TInterface,
			// which the generic constraint makes valid.
			var implementations =  serializer.Deserialize<List<TImplementation>>(reader);
			if (implementations == null)
				return null;

			var referenceList = new List<TInterface>();
			foreach (var implementation in implementations)
			{
				TInterface result = (TInterface)(object)implementation;
				referenceList.Add(result);
			}
			return referenceList;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value);
		}
	}
}
