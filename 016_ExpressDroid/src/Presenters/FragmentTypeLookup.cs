/*
 * Builds a map from view model type to fragment type once, in the constructor. It scans this
 * assembly for concrete BaseFragment subclasses and walks each one's base chain to the first
 * closed BaseFragment<T>. Lookups afterwards are plain dictionary reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Express.Droid.Fragments;

namespace Express.Droid.Presenters
{
    /// <summary>
    /// Finds the fragment of a view model: the BaseFragment&lt;TViewModel&gt; subclass in this assembly whose
    /// view model type is the requested one.
    /// </summary>
    public class FragmentTypeLookup : IFragmentTypeLookup
    {
        private readonly Dictionary<Type, Type> _fragmentTypes;

        public FragmentTypeLookup()
        {
            _fragmentTypes = new Dictionary<Type, Type>();
            foreach (var type in typeof(FragmentTypeLookup).Assembly.GetTypes().Where(t => !t.IsAbstract && typeof(BaseFragment).IsAssignableFrom(t)))
            {
                // Walking up the chain finds the generic base through intermediate classes: for X
                // : Y with Y : BaseFragment<VM>, VM maps to X.
                for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(BaseFragment<>))
                    {
                        var viewModelType = baseType.GetGenericArguments()[0];
                        // When several fragments share a view model, the first one met in GetTypes
                        // order is kept and the others are skipped.
                        if (!_fragmentTypes.ContainsKey(viewModelType))
                        {
                            _fragmentTypes[viewModelType] = type;
                        }
                        // Stops at the nearest BaseFragment<T>, so a deeper generic base further
                        // up is never used.
                        break;
                    }
                }
            }
        }

        public bool TryGetFragmentType(Type viewModelType, out Type fragmentType)
        {
            fragmentType = null;
            // A null view model type returns false and leaves fragmentType null instead of
            // throwing from the dictionary.
            return viewModelType != null && _fragmentTypes.TryGetValue(viewModelType, out fragmentType);
        }
    }
}
