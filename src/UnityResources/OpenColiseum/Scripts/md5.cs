using System.Text;
using System.Security.Cryptography;

public class MD5Generator
{
    public static string CalculateMD5Hash(string input)
    {
		// step 1, calculate MD5 hash from input
	    MD5 md5 = MD5.Create();
	    byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
	    byte[] hash = md5.ComputeHash(inputBytes);
	    // step 2, convert byte array to hex string
	    StringBuilder sb = new StringBuilder();
	    for (int i = 0; i < hash.Length; i++) {
	        // X2 writes two uppercase hex digits per byte, so the 16-byte hash always becomes 32
	        // characters.
	        sb.Append(hash[i].ToString("X2"));
	    }
	    return sb.ToString();
    }
}
