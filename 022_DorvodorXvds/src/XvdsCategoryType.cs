namespace Dorvodor.Xvds
{
    /// <summary>
    /// The kind of a category, as the engine reports it for each category of a module.
    /// </summary>
    public enum XvdsCategoryType : short
    {
        None = 0,

        All = 1,

        Datapoint = 2,

        Diagnostics = 3,

        Manual = 4,

        RealTimeData = 5,

        SpecialMeasures = 6,
    }
}
