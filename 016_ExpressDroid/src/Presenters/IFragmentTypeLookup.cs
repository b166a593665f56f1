/*
 * Resolves the fragment type for a view model type, try-pattern style.
 */
using System;

namespace Express.Droid.Presenters
{
    public interface IFragmentTypeLookup
    {
        bool TryGetFragmentType(Type viewModelType, out Type fragmentType);
    }
}
