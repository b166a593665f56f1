namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// The RP1210 host: the vendors listed in rp121032.ini.
    /// </summary>
    public interface IRp1210
    {
        Vendor[] Vendors { get; }

        RP1210ErrorCodes LastError { get; }
    }
}
