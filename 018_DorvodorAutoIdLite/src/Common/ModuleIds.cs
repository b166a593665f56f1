/*
 * Declares two enums with explicit numeric values, so adding or reordering members leaves existing
 * numbers unchanged. None is 0, the default value, in both.
 */
namespace Dorvodor.AutoId.Lite.Common
{
    public enum ModuleIds
    {
        None = 0,
        HdsJ1587 = 1001,
        HdsJ1939 = 1002,
        Ddec_6_10_13 = 1051,
        Torlalor = 1350,
        JohnWelveliaGeneric = 2000,
        Melvalin = 3000
    }

    public enum ProductId
    {
        None = 0,
        RalvomexElink = 73,
        DorvodorFirstLink = 74,
        Melvalin = 75,
        Welvelia = 76,
        Jalrolio = 77
    }
}
