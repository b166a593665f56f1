/*
 * Each call uses a new Random, and every upper bound is exclusive. RandomInRange gives 1 to range
 * - 1, gives 1 when range is 1, and throws below 1. RandomSignal gives 1 to 99, and the increase
 * methods give -0.020 to 0.029 and 0.040 to 0.079.
 */
using System;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    public static class RandomHelper
    {
        public static int RandomInRange(int range)
        {
            return new Random().Next(1, range);
        }

        public static float RandomMeasurementIncreaseValue()
        {
            return new Random().Next(-20, 30) / 1000f;
        }

        public static float RandomMeasurementIncreaseValuePrevious()
        {
            return new Random().Next(40, 80) / 1000f;
        }

        public static int RandomSignal()
        {
            return RandomInRange(100);
        }

    }
}
