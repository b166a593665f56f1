/*
 * Marks a type that reports whether it currently holds a value.
 */
namespace Express.Services.Data.Impl.Rest
{
    public interface IHasValue
    {
        bool HasValue { get; }
    }
}
