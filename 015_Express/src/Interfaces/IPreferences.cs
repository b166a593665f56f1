/*
 * Declares typed key-value preferences where the type of the default argument picks the Get
 * overload, so Get(key, 0) reads an int and Get(key, 0f) reads a float.
 */
namespace Express.Interfaces
{
    public interface IPreferences
    {
        float Get(string key, float defaultValue);
        string Get(string key, string defaultValue);
        bool Get(string key, bool defaultValue);
        void Set(string key, bool value);
        void Set(string key, float value);
        void Set(string key, string value);
        int Get(string key, int defaultValue);
        void Set(string key, int value);

        bool ContainsKey(string key);
    }
}
