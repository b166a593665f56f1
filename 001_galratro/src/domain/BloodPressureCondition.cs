namespace galratro.domain
{
    /// <summary>
    /// Blood pressure ratings from Normal up to Heavy, with Unknown last.
    /// </summary>
    public enum BloodPressureCondition
    {
        Normal,
        Light,
        Middle,
        Heavy,
        Unknown
    }
}
