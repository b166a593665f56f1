/*
 * Body mass index bands in rising order from Slim to Fat, with no Unknown member.
 */
namespace galratro.domain
{
    public enum BMICondition
    {
        Slim,
        Normal,
        OverWeight,
        Fat
    }
}
