namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// The RP1210 revision a vendor INI names, or Comm for a driver that takes the protocol
    /// string unchanged.
    /// </summary>
    public enum Implementations
    {
        RP1210A,
        RP1210B,
        RP1210C,
        Comm,
    }
}
