/*
 * Holds a datapoint's fixed description together with two settable values, first and last, which
 * stay null until assigned.
 */
namespace Torlalor.Mobile.Model
{
    public class FreezeFrameDatapoint
    {
        public FreezeFrameDatapoint(string description)
        {
            Description = description;
        }

        public string Description
        {
            get;
        }

        public string FirstValue
        {
            get;
            set;
        }

        public string LastValue
        {
            get;
            set;
        }
    }
}
