/*
 * Reads a salt-masked header holding an AES IV and key, then copies the rest of the stream into
 * memory. The copy goes through AES decryption only when the first flag is set. The result is
 * returned rewound.
 */
using System.IO;
using System.Security.Cryptography;

class CarloDecryptionHelper
{
	public static MemoryStream DecryptStream(Stream stream)
	{
		MemoryStream file = null;

		BinaryReader read = new BinaryReader (stream);
		Aes aes = Aes.Create ();

		bool iv = read.ReadBoolean ();
		bool encryptFirst = read.ReadBoolean ();
		int headerSize = read.ReadUInt16 ();
		byte[] header = new byte[headerSize];

		read.Read (header, 0, headerSize);

		byte[] salt = new byte[4];
		read.Read(salt, 0, 4);

		for (int i = 0; i < headerSize; i++)
		{
			// The salt repeats every four bytes, so header byte 5 is XORed with salt byte 1.
			header [i] = (byte)(header [i] ^ salt [i % 4]);
		}

		BinaryReader r = new BinaryReader(new MemoryStream(header, false));

		// The leading string and flag are read only to move past them.
		r.ReadString ();
		r.ReadBoolean ();
		int ivSize = r.ReadByte();
		byte[] ivdata = new byte[ivSize];
		r.Read(ivdata, 0, ivSize);
		aes.IV = ivdata;
		int keySize = r.ReadByte();
		byte[] key = new byte[keySize];
		r.Read(key, 0, keySize);

		aes.Key = key;
		file = new MemoryStream ();
		if (iv)
		{
			CryptoStream cryptoStream = new CryptoStream (stream, aes.CreateDecryptor (), CryptoStreamMode.Read);
			try
			{
				if (encryptFirst)
					StreamHelper.CopyStream (cryptoStream, file);
				else
					readAll (cryptoStream, file);
			}
			finally
			{
				if (cryptoStream != null)
					cryptoStream.Dispose ();
			}
		}
		else
		{
			if (encryptFirst)
				StreamHelper.CopyStream (stream, file);
			else
				readAll (stream, file);
		}
		// Rewinds so callers start reading at the first output byte.
		file.Position = 0;
		return file;
	}

	private static void readAll (Stream a, Stream b)
	{
		byte[] buffer = new byte[4096];

		while (true)
		{
			int read = a.Read (buffer, 0, buffer.Length);
			// A zero count marks the end of the stream and stops the copy.
			if (read <= 0)
				return;
			b.Write (buffer, 0, read);
		}
	}
}
