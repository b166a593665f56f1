/*
 * Keeps objects in an in-memory dictionary by string key, so one part of the app can hand a value
 * to another. Values stay until they are removed or overwritten.
 */
namespace Express.Services
{
    using System.Collections.Generic;
    using Express.Interfaces;

    /// <inheritdoc />
    public class ParameterService : IParameterService
    {
        private IDictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <inheritdoc />
        public T GetParameterForKey<T>(string key) where T : class
        {
            // A missing key, or a value that is not a T, yields null through the as cast.
            _parameters.TryGetValue(key, out var parameter);
            return parameter as T;
        }

        /// <inheritdoc />
        public void SetParameterForKey<T>(string key, T parameter)
        {
            // Setting a key that already exists replaces its value instead of throwing.
            if (_parameters.ContainsKey(key))
            {
                _parameters[key] = parameter;
                return;
            }

            _parameters.Add(key, parameter);
        }

        /// <inheritdoc />
        public void RemoveParameterForKey(string key)
        {
            // Removing an absent key does nothing.
            if (_parameters.ContainsKey(key))
            {
                _parameters.Remove(key);
            }
        }
    }
}
