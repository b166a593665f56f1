/*
 * Declares a parameterless Register and Unregister pair.
 */
namespace Express.Interfaces
{
    public interface IRefreshTokenFailedHandler
    {
		void Register();
        void Unregister();
    }
}
