/*
 * Declares keyed string storage with bool-returning writes and deletes, plus string hashing.
 */
namespace Express.Interfaces
{
    public interface ISecureStoreService
    {
        bool SaveString(string key, string value);

        string GetString(string key);

        bool DeleteString(string key);

        string HashString(string value);
    }
}
