namespace Dorvodor.Xvds
{
    /// <summary>
    /// Which moment of a datapoint's history an attribute is read for.
    /// </summary>
    public enum XvdsTime : int
    {
        CurrentTime = 0,
    }
}
