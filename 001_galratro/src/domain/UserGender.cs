/*
 * Unknown is -1, so default(UserGender), which is 0, reads as Female rather than Unknown.
 */
namespace galratro.domain
{
    public enum UserGender
    {
        Unknown = -1,
        Female = 0,
        Male = 1
    }
}
