/*
 * Converts distances between miles, kilometres, meters and degrees. Degree conversions treat
 * 111.12 kilometres as one degree, so 55.56 km gives 0.5. Miles are converted through kilometres
 * first at 1.609344 per mile, so 10 miles is about 16.09 km.
 */
namespace Express.Helpers
{
    public static class UnitsHelper
    {
        private const double DegreesToKilometerFactor = 111.12;
        private const double KilometersToMeterFactor = 1000;
        private const double MilesToMeterFactor = 1.609344;

        public static double KilometersToMeters(double kilometers) => kilometers * KilometersToMeterFactor;

        public static float KilometersToDegrees(float kilometers) => kilometers / (float) DegreesToKilometerFactor;

        public static double MilesToKilometers(double miles) => miles * MilesToMeterFactor;

        public static float MilesToKilometers(float miles) => miles * (float) MilesToMeterFactor;

        public static float MilesToDegrees(float miles) => KilometersToDegrees(MilesToKilometers(miles));

        /// <summary>
        /// Divides by 1000 and then by 111.12, so 111,120 meters gives one degree.
        /// </summary>
        public static double MetersToDegrees(double meters) => meters / KilometersToMeterFactor / DegreesToKilometerFactor;
    }
}
