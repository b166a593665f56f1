/*
 * Version control service that exposes only synchronous Start and Stop methods.
 */
namespace Express.Interfaces
{
    public interface IVersionControlService
    {
        void Start();

        void Stop();
    }
}
