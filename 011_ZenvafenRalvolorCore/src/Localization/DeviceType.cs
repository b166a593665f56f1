/*
 * Distinguishes phone from tablet in a single byte, with Phone as zero.
 */
namespace Zenvafen.Ralvolor.Core.Localization
{
       public enum DeviceType : byte
       {
              Phone,
              Tablet
       }
}
