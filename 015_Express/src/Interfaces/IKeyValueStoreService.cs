/*
 * Declares string storage by key, where every call returns a bool and TryGetValueForKey hands back
 * the value through out.
 */
namespace Express.Interfaces
{
    public interface IKeyValueStoreService
    {
        bool SetValueForKey(string key, string value);

        bool TryGetValueForKey(string key, out string value);

        bool DeleteValueForKey(string key);

        bool DeleteAllValues(string prefix);
    }
}
