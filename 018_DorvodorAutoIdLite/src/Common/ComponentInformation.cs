/*
 * Plain data holder for a component's make, model and serial number, each a settable string.
 */
namespace Dorvodor.AutoId.Lite.Common
{
    public class ComponentInformation
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public string SerialNumber {  get; set; }
    }
}
