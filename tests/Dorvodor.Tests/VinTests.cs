/*
 * Vin is tested on filling in a missing check digit, on the statuses CheckIsValid gives for bad
 * input, and on decoding the model year, country and manufacturer from a valid VIN. A wrong check
 * digit that is already present is kept and reported, not corrected.
 */
using Dorvodor.Vehicle;
using Xunit;

namespace Dorvodor.Tests
{
    public class VinTests
    {
        [Fact]
        public void FillsCheckDigitValidatesAndDecodes()
        {
            // Position 8 holds a placeholder; the constructor computes the real digit (X).
            var vin = new Vin("1M8GDM9A?KP042788");
            Assert.Equal("1M8GDM9AXKP042788", vin.VinString);
            Assert.True(vin.IsValid);
            Assert.Equal("2019", vin.GetModelYear());
            Assert.Equal("UNITED STATES", vin.GetCountryOfOrigin());
            Assert.Equal("MCI", vin.GetManufacturer());
        }

        [Theory]
        [InlineData("1M8GDM9A1KP042788", VinCheckStatus.InvalidCheckDigit)]
        [InlineData("1M8GDM9AXKP04278O", VinCheckStatus.InvalidCharacters)]
        [InlineData("1M8GDM9AXKP04278", VinCheckStatus.TooShort)]
        [InlineData("11111111111111111", VinCheckStatus.RepeatingNumber)]
        [InlineData("", VinCheckStatus.Empty)]
        public void RejectsBadVins(string vin, VinCheckStatus expected)
        {
            Assert.Equal(expected, Vin.CheckIsValid(vin));
        }

        [Fact]
        public void ExistingWrongDigitIsKeptAndReported()
        {
            // Only a placeholder gets a computed digit. An explicit wrong digit such as '1' is
            // left in place, and CheckStatus reports it.
            var vin = new Vin("1M8GDM9A1KP042788");
            Assert.Equal("1M8GDM9A1KP042788", vin.VinString);
            Assert.Equal(VinCheckStatus.InvalidCheckDigit, vin.CheckStatus);
        }
    }
}
