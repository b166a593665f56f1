// Stand-in for MvvmCross.Converters.MvxValueConverterRegistry (MvvmCross 6.x): the name -> converter table the bindings use.
// AddOrOverwrite(type-scan) registers each converter class under its name without the "Mvx" head and the
// "ValueConverter"/"Converter" suffix (MvxLanguageConverter is "Language").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Converters
{
    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            _converters[name] = converter;
        }

        public IMvxValueConverter Find(string converterName)
        {
            if (string.IsNullOrEmpty(converterName))
                return null;
            _converters.TryGetValue(converterName, out var converter);
            return converter;
        }

        public void AddOrOverwriteFrom(IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies.Distinct())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types)
                {
                    if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(IMvxValueConverter).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                        continue;
                    AddOrOverwrite(NameFor(type), (IMvxValueConverter)Activator.CreateInstance(type));
                }
            }
        }

        private static string NameFor(Type type)
        {
            var name = type.Name.StartsWith("Mvx", StringComparison.Ordinal) ? type.Name.Substring(3) : type.Name;
            foreach (var suffix in new[] { "ValueConverter", "Converter" })
                if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                    return name.Substring(0, name.Length - suffix.Length);
            return name;
        }
    }
}
