/*
 * Loads an implementation by device id and address, and sets or clears a translator.
 */
namespace Torlalor.Mobile.Model
{
    public interface IChameleon
    {
        void Load(
            string implementation,
            short deviceId,
            string address);

        void SetTranslator();

        void ClearTranslator();
    }
}
