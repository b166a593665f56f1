/*
 * Contract that zips a byte array under a password and unzips it back.
 */
namespace galratro.application
{
	public interface IZipHelper
	{
		byte[] zip(byte[] src, string password);
		byte[] unzip(byte[] zipped, string password);
	}
}
