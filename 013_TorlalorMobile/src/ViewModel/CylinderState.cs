/*
 * Immutable pair of a cylinder number and whether it is enabled, both set only by the constructor.
 */
namespace Torlalor.Mobile.ViewModel
{
    public class CylinderState 
    {
        public CylinderState(int cylinder, bool enabled)
        {
            Cylinder = cylinder;
            Enabled = enabled;
        }

        public int Cylinder
        {
            get;
        }

        public bool Enabled 
        {
            get;
        }
    }
}
