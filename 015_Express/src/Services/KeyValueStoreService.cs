/*
 * Base for key-value stores in which deleting means writing an empty string. Subclasses supply
 * get, set and prefix-wide replace, and the delete methods write the empty marker through them.
 * TryGetValueForKey reports false for null, empty or whitespace values, so deleted keys read as
 * missing.
 */
using Express.Interfaces;

namespace Express.Services
{
    public abstract class KeyValueStoreService : IKeyValueStoreService
    {
        public readonly string EmptyValue = string.Empty;

        protected KeyValueStoreService()
        {
        }

        public abstract bool SetValueForKey(string key, string value);

        public abstract string GetValueForKey(string key);

        public abstract bool ReplaceAllValuesWith(string prefix, string value);

        public bool DeleteValueForKey(string key)
        {
            return SetValueForKey(key, EmptyValue);
        }

        public bool DeleteAllValues(string prefix)
        {
            return ReplaceAllValuesWith(prefix, EmptyValue);
        }

        public bool TryGetValueForKey(string key, out string value)
        {
            value = GetValueForKey(key);

            if (string.IsNullOrWhiteSpace(value) || value == EmptyValue)
            {
                return false;
            }

            return true;
        }
    }
}
