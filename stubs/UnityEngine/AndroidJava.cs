// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject (Unity's Java bridge) and the game's Android activity (its native crypto).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string className;

		internal AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			// Only UnityPlayer.currentActivity is known here, and it is answered with an object of
			// the activity class. Any other field throws ArgumentException, whereas Unity reads
			// the named static Java field.
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject(AndroidActivity.ClassName);
			throw new ArgumentException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			// Only these four activity methods are answered, and the C# AndroidActivity answers
			// them, not Java. Any other call throws, whereas Unity invokes the named Java method.
			if (className == AndroidActivity.ClassName)
			{
				switch (methodName)
				{
					case "encryptData":
						return (T)(object)AndroidActivity.Encrypt((string)args[0]);
					case "decryptData":
						return (T)(object)AndroidActivity.Decrypt((string)args[0]);
					case "CalcHMAC":
						return (T)(object)AndroidActivity.CalcHMAC((string)args[0]);
					case "CheckHMAC":
						return (T)(object)AndroidActivity.CheckHMAC((string)args[0], (string)args[1]);
				}
			}
			throw new ArgumentException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	// The game's Android activity: AES-256-CBC with PKCS7, base64(IV || cipher) as Encryption.cs reads it, and HMAC-SHA256 in lowercase hex.
	// The keys stand in for the ones built into the APK; the game-server stand-in uses the same class.
	public static class AndroidActivity
	{
		public const string ClassName = "com.unity3d.player.UnityPlayerActivity";
		private static readonly byte[] aesKey = Encoding.ASCII.GetBytes("MotM-activity-AES-key-0123456789");
		private static readonly byte[] hmacKey = Encoding.ASCII.GetBytes("MotM-activity-HMAC-key");

		public static string Encrypt(string message)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = aesKey;
				byte[] iv = RandomNumberGenerator.GetBytes(16);
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(message), iv, PaddingMode.PKCS7);
				byte[] result = new byte[iv.Length + cipher.Length];
				Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
				Buffer.BlockCopy(cipher, 0, result, iv.Length, cipher.Length);
				return Convert.ToBase64String(result);
			}
		}

		public static string Decrypt(string message)
		{
			byte[] source = Convert.FromBase64String(message);
			using (Aes aes = Aes.Create())
			{
				aes.Key = aesKey;
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(source, 16, source.Length - 16), new ReadOnlySpan<byte>(source, 0, 16), PaddingMode.PKCS7);
				return Encoding.UTF8.GetString(plain);
			}
		}

		public static string CalcHMAC(string data)
		{
			return Convert.ToHexString(HMACSHA256.HashData(hmacKey, Encoding.UTF8.GetBytes(data))).ToLowerInvariant();
		}

		public static bool CheckHMAC(string data, string sign)
		{
			return sign != null && CalcHMAC(data) == sign.ToLowerInvariant();
		}
	}
}
