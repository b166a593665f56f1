namespace galratro.domain
{
    /// <summary>
    /// Step counter source as compared with the number of User.StepCounterSource
    /// (a DeviceIdentifier); none is 0, the value of an unset source.
    /// </summary>
    public enum StepDeviceSource
    {
        none = 0
    }
}
