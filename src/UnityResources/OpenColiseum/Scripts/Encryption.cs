/*
 * Static AES helpers using CBC mode, PKCS7 padding and a 128-bit block. Encrypt turns a string
 * into Base64 text and Decrypt reverses it. Encrypt puts the 16-byte IV in front of the ciphertext
 * before encoding, and Decrypt reads the IV back from those first 16 bytes. The two methods
 * therefore agree on the layout, and the same Key must be passed to both.
 */
using System;
using System.Security.Cryptography;
using System.IO;

//the purpose of this class is used to Encrypt and Decrypt text using AES
public class Encryption
{
	/// <summary>
	/// Returns arr1 followed by arr2 in a new array, or null if either argument is null.
	/// </summary>
	private static byte[] CombineByteArrays(byte[] arr1, byte[] arr2)
    {
		if (arr1 != null && arr2 != null) 
		{
	        byte[] ret = new byte[arr1.Length + arr2.Length];
	        System.Buffer.BlockCopy(arr1, 0, ret, 0, arr1.Length);
	        System.Buffer.BlockCopy(arr2, 0, ret, arr1.Length, arr2.Length);
	        return ret;
		}
		
		return null;
    }

	//AES Encrypt
    public static string Encrypt(string message, byte[] Key, byte[] IV)
	{
		byte[] encryptedBytes = null;
		RijndaelManaged Cipher = new RijndaelManaged();
 		Cipher.Key = Key;
		Cipher.IV = IV;
		Cipher.Mode = CipherMode.CBC;
		Cipher.BlockSize = 128;
		Cipher.Padding = PaddingMode.PKCS7;
		ICryptoTransform CryptoTransform = Cipher.CreateEncryptor(Cipher.Key, IV);
		using (MemoryStream ms = new MemoryStream())
		{
			using (CryptoStream cs = new CryptoStream(ms, CryptoTransform, CryptoStreamMode.Write))
			{
				// Closing the writer also closes the CryptoStream, which writes the final padded
				// block before ms is read. For example, a 2-character ASCII message pads to one
				// 16-byte block; adding the IV gives 32 bytes, which encode to 44 Base64
				// characters.
				using (StreamWriter sw = new StreamWriter(cs))
				{
					sw.Write(message);
					sw.Close();
				}
				cs.Close();
			} 
			encryptedBytes = ms.ToArray();
			ms.Close();
 		}
		// clear the RijndaelManaged class.
        Cipher.Clear();

		return Convert.ToBase64String(CombineByteArrays(IV, encryptedBytes));				
	}

 	//AES Decrypt
 	public static string Decrypt(string message, byte[] Key, byte[] IV)
	{
		string ret_string = null;

		// The IV argument plays no part here, because the IV is taken from the message. Fewer than
		// 16 decoded bytes makes the BlockCopy throw.
		byte[] cipherIV_source = Convert.FromBase64String(message);
 		byte[] cipherIV = new byte[16];
		Buffer.BlockCopy(cipherIV_source, 0, cipherIV, 0, 16);
		byte[] realCipher = new byte[cipherIV_source.Length-  16];
		Buffer.BlockCopy(cipherIV_source, 16, realCipher, 0, realCipher.Length);

		using (RijndaelManaged cipher = new RijndaelManaged())
		{
			cipher.Key = Key;
			cipher.IV = cipherIV;
			cipher.Mode = CipherMode.CBC;
			cipher.BlockSize = 128;
			cipher.Padding = PaddingMode.PKCS7;
			ICryptoTransform CryptoTransform = cipher.CreateDecryptor(cipher.Key, cipherIV);
			using (MemoryStream msDecrypt = new MemoryStream(realCipher))
	        {
	            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, CryptoTransform, CryptoStreamMode.Read))
	            {
	                using (StreamReader sr = new StreamReader(csDecrypt))
	                {
	                 	ret_string = sr.ReadToEnd();
						sr.Close();
	                }
	            }
	            msDecrypt.Close();
  	        }
			// clear the RijndaelManaged class.
            cipher.Clear();
		}
			
		return ret_string;
	}
}
