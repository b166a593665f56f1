namespace Dorvodor.AutoId.Lite
{
    /// <summary>
    /// The block-on-read argument of an RP1210 read.
    /// </summary>
    public enum MessageReceiveMode : short
    {
        BlockingMode = 1,
    }
}
