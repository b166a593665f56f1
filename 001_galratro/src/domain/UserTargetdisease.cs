/*
 * Members run from 1 with Unknown as -1; no member is 0, so default(UserTargetdisease) names no
 * member.
 */
namespace galratro.domain
{
    public enum UserTargetdisease
    {
        Unknown = -1,
        BloodPressure = 1,
        BloodSugar = 2,
        BMI = 3,
        Pregnant = 4
    }
}
