/*
 * Enumerates cellular network kinds, with Other and None as fallbacks; values are numbered from 0
 * in declaration order, so inserting one shifts every later value.
 */
namespace Express.Interfaces
{
    public enum CellularNetworkType
    {
        Umts,
        OneXrtt,
        Cdma,
        Edge,
        Evdo0,
        EvdoA,
        EvdoB,
        Gprs,
        Hsdpa,
        Hspa,
        Hsupa,
        Hspap,
        Ehrpd,
        Iden,
        Lte,
        Other,
        None
    }
}
