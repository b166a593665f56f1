/*
 * Declares keyed parameter storage where reads require a reference type T but writes accept any T.
 */
namespace Express.Interfaces
{
    public interface IParameterService
    {
        T GetParameterForKey<T>(string key) where T : class;

        void SetParameterForKey<T>(string key, T parameter);

        void RemoveParameterForKey(string key);
    }
}
