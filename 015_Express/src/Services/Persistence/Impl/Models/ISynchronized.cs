/*
 * Gives a model record a settable NeedSync flag.
 */
namespace Express.Services.Persistence.Impl.Models
{
    public interface ISynchronized
    {
        bool NeedSync { get; set; }
    }
}
