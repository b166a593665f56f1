/*
 * Divide truncates toward zero after dividing as doubles. Round adds 0.5 and then truncates, so
 * Round(-2.5) gives -2.
 */
namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public static class MathHelper
    {
        public static int Divide(int a, int b)
        {
            return (int)(a / (double)b);
        }

        public static int Round(double a)
        {
            return (int)(a + 0.5);
        }
    }
}
