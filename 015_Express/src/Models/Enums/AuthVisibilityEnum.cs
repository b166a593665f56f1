/*
 * Three-way visibility with Undefined as the zero default before Show or Hide.
 */
namespace Express.Models.Enums
{
    public enum AuthVisibilityEnum
    {
        Undefined,
        Show,
        Hide
    }
}
