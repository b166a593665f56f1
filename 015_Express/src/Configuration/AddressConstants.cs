/*
 * Integer country identifiers for the United States and Canada.
 */
namespace Express.Configuration
{
    public static class AddressConstants
    {
        public const int UnitedStatesId = 1;
        public const int CanadaId = 70;
    }
}
