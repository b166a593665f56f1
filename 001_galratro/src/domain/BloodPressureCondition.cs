namespace galratro.domain
{
    /// <summary>
    /// Blood pressure ratings from Normal up to Heavy, with Unknown after them;
    /// Low and VeryLow (pressure below normal) come last.
    /// </summary>
    public enum BloodPressureCondition
    {
        Normal,
        Light,
        Middle,
        Heavy,
        Unknown,
        Low,
        VeryLow
    }
}
