/*
 * Numbers each device model or data source, with Unknown as 0. Every value from 0 to 39 is used
 * exactly once, though members are not declared in numeric order, so a new member needs a number
 * above 39, and renumbering any member changes which member an integer casts to.
 */
namespace galratro.domain
{
    public enum DeviceIdentifier
    {
        SOFT_COUNTER = 1,
        MISFIT = 2,
        MIBAND = 3,
        APEXBIO = 4,
        OSTAR = 5,
        FORA_D40G = 7,
        FORA_P30_PLUS = 8,
        FORA_D40B = 6,
        /// <summary>
        /// 0x12 is 18, which fills the gap between FORA_W600 (17) and GoogleFit (19).
        /// </summary>
        FORA_P80 = 0x12,
        FORA_IR20 = 10,
        OSERIO = 9,
        OMRON_HEM_7280T = 11,
        OMRON_HBF_254C = 12,
        GARMIN = 13,
        FORA_NB_IOT = 14,
        /// <summary>
        /// Zero, so default(DeviceIdentifier) and an unset field read as Unknown.
        /// </summary>
        Unknown = 0,
        FORA_IR42 = 15,
        FORA_IR40 = 16,
        FORA_W600 = 17,
        // Models and keys the Android part uses that no member above names.
        GoogleFit = 19,
        BC500 = 20,
        BMR = 21,
        MUSCLERATIO = 22,
        NEW2_BLOOD_PRESSURE = 23,
        OMRON_HBF = 24,
        OMRON_HEALTHCARE = 25,
        FMD_075 = 26,
        FMD_210 = 27,
        FMD_555 = 28,
        FMD_556 = 29,
        FMD_558 = 30,
        ForaA35 = 31,
        ForaD35 = 32,
        iBuddyPOD = 33,
        VII_788BT = 34,
        eBPM200PT = 35,
        Omron_BP = 36,
        Omron_SPO2 = 37,
        OMRON_HEM7322T = 38,
        OMRON_HBF_222T = 39
    }
}
