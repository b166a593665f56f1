/*
 * Update handler that exposes only a Register and Unregister pair.
 */
namespace Express.Interfaces
{
    public interface IVersionControlUpdateHandler
    {
        void Register();

        void Unregister();
    }
}
