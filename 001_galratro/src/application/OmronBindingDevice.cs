/*
 * Carries the fields of a device-binding result as strings: result code, serial id, user id,
 * display name and device type.
 */
namespace galratro.application
{
    public class OmronBindingDevice
    {
        public string result
        {
            get; set;
        }
        public string serialId
        {
            get; set;
        }
        public string userId
        {
            get; set;
        }
        public string displayName
        {
            get; set;
        }
        public string deviceType
        {
            get; set;
        }
    }
}
