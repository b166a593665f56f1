/*
 * Declares the engine types as one nested enum with implicit values 0 to 13; ET_None is 12, so a
 * default value of this type reads as ET_Cat07.
 */
namespace Dorvodor.AutoId.Lite.Common
{
    public class ModuleTypes
    {
        public enum EngineType_Enum
        {
            ET_Cat07,
            ET_CatPreAcert,
            ET_CatAcertPre07,
            ET_DDEC6,
            ET_MaxxForce,
            ET_MWMEngine,
            ET_Int123Box,
            ET_Volvo,
            ET_Volvo2013,
            ET_Torlalor,
            ET_Hino,
            ET_Paccar,
            ET_None,
            ET_Other
        };
    }
}
