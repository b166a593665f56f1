/*
 * A Json.NET contract resolver that drops every property carrying the attribute given as the type
 * argument. All other contracts come from the base resolver unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Express.Services.Support.Impl
{
    public class ExpressContractResolver<TAttribute> : DefaultContractResolver where TAttribute : Attribute
    {
        private Type _AttributeToIgnore;

		public ExpressContractResolver()
		{
            _AttributeToIgnore = typeof(TAttribute);
		}

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            // Only public properties from GetProperties are checked, and the attribute must match
            // TAttribute exactly, so an attribute type derived from it does not exclude a
            // property.
            var propsToIgnore = type.GetProperties()
                                    .Where(p => p.GetCustomAttributes().Any(a => a.GetType() == typeof(TAttribute)))
                                    .ToDictionary(p => p.Name);


            // Compares the CLR name with the CLR name, so a renamed property is removed as well.
            return base.CreateProperties(type, memberSerialization)
                       .Where(p => !propsToIgnore.ContainsKey(p.UnderlyingName)).ToList();
        }
    }
}
