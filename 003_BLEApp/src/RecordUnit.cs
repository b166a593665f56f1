/*
 * Names the units a record may use, with mmHg as the only one, at 0.
 */
namespace BLEApp
{
    public enum RecordUnit
    {
        mmHg = 0
    }
}
