// Stand-in for com.google.android.gms.fitness.Fitness (its API handles).
using Android.Gms.Common.Apis;

namespace Android.Gms.Fitness
{
    public static class FitnessClass
    {
        public static readonly Api HISTORY_API = new Api("Fitness.HISTORY_API");
    }
}
