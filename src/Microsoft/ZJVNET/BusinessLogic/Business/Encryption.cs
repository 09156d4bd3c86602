/*
 * Wraps one shared Triple-DES provider, set to CBC with PKCS7 padding, in string helpers that take
 * the key as 48 hex characters (24 bytes) and use the fixed 8-byte IV field. Text goes in as UTF-8
 * and ciphertext comes out as Base64, and decryption reverses both steps with the same key. Every
 * encrypt and decrypt entry point funnels into Encrypt or Decrypt, which copy the key and IV into
 * local arrays before building a transform. A separate helper returns a Base64 SHA-1 digest.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	public class Encryption  
	{
		private static byte[] pIV = {0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08};
		/// <summary>
		/// This provider is shared by every call, and the static constructor sets its mode and
		/// padding before first use.
		/// </summary>
		private static TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
	    
		static Encryption()
		{
			des.Mode = System.Security.Cryptography.CipherMode.CBC;
			des.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
		}

		public static string CommonEncrypt(string spkey,string toEncryptStr)
		{
			byte[] key;
			try
			{

				// Empty input and any key that is not exactly 48 characters are refused, and each
				// of these failures surfaces as a generic exception carrying the same message.
				if (toEncryptStr == "")
					throw new Exception("加密失败");
				if (spkey.Length != 48)
					throw new Exception("加密失败");
			
				key = HexStringToByteArray(spkey);
				byte[] encryptedStr;
	           
				// PKCS7 pads to the next 8-byte block, so 5 bytes of UTF-8 encrypt to 8 bytes and
				// exactly 8 bytes encrypt to 16. Base64 then turns 8 bytes into 12 characters.
				if (Encrypt(key, pIV, ConvertStringToByteArray(toEncryptStr), out encryptedStr) == true)
					return ToBase64String(encryptedStr);
				else
					throw new Exception("加密失败");
			}
			catch (Exception e)
			{
				throw e;
			} 
	        
		}


		public static string CommonDecrypt(string spkey,string toDecryptStr)
		{
			byte[] key;
			try
			{

				if (toDecryptStr == "")
					throw new Exception("加密失败");
				if (spkey.Length != 48)
					throw new Exception("加密失败");
			
				key = HexStringToByteArray(spkey);
				byte[] DecryptStr;
	           
				// The input must be valid Base64 and must decrypt under the same key; otherwise
				// the format or padding exception is rethrown.
				if (Decrypt(key, pIV, FromBase64String(toDecryptStr), out DecryptStr) == true)
					return ConvertByteArrayToString(DecryptStr);
				else
					throw new Exception("加密失败");
			}
			catch (Exception e)
			{
				throw e;
			} 
	        
		}

		public static string Common3DESEncrypt(string spkey,string toEncryptStr)
		{
			byte[] key;
			try
			{

				if (toEncryptStr == "")
					throw new Exception("加密失败");
				if (spkey.Length != 48)
					throw new Exception("加密失败");
			
				key = HexStringToByteArray(spkey);
				byte[] encryptedStr;
	           
				// Unlike CommonEncrypt, the input is Base64-decoded to raw bytes before
				// encrypting, so binary data can be passed in as Base64 text.
				if (Encrypt(key, pIV, FromBase64String(toEncryptStr), out encryptedStr) == true)
					return ToBase64String(encryptedStr);
				else
					throw new Exception("加密失败");
			}
			catch (Exception e)
			{
				throw e;
			} 
	        
		}

		public static string Common3DESEncryptEx(string spkey,string toEncryptStr)
		{
			byte[] key;
			try
			{

				if (toEncryptStr == "")
					throw new Exception("加密失败");
				if (spkey.Length != 48)
					throw new Exception("加密失败");
			
				key = HexStringToByteArray(spkey);
				byte[] encryptedStr;
	           
				// This follows the same steps as CommonEncrypt: UTF-8 text in, Base64 ciphertext
				// out.
				if (Encrypt(key, pIV,ConvertStringToByteArray(toEncryptStr), out encryptedStr) == true)
					return ToBase64String(encryptedStr);
				else
					throw new Exception("加密失败");
			}
			catch (Exception e)
			{
				throw e;
			} 
	        
		}

		public static string Common3DESDecrypt(string spkey,string toDecryptStr)
		{
			byte[] key;
			// The empty check sits outside the try here, but because the catch rethrows, callers
			// see the same outcome as in CommonDecrypt.
			if (toDecryptStr == "")
				throw new Exception("加密失败");
			try
			{
				if (spkey.Length != 48)
					throw new Exception("加密失败");
			
				key = HexStringToByteArray(spkey);
				byte[] DecryptStr;
	           
				if (Decrypt(key, pIV, FromBase64String(toDecryptStr), out DecryptStr) == true)
					return ConvertByteArrayToString(DecryptStr);
				else
					throw new Exception("加密失败");
			}
			catch (Exception e)
			{
				throw e;
			} 
	        
		}

		public static string CommonEncryptSHA1(string toEncryptStr)
		{
			string toBase64 = "";
			try
			{
				Byte[] inputBytes =System.Text.Encoding.GetEncoding("utf-8").GetBytes(toEncryptStr);
				SHA1 sha = new SHA1CryptoServiceProvider();
				// SHA-1 yields 20 bytes, so the result is 28 Base64 characters ending in one '='.
				toBase64 = System.Convert.ToBase64String(sha.ComputeHash(inputBytes));			
				return toBase64;

			}
			catch (Exception e)
			{
				throw e;
			} 
	        
		}

		public static bool Encrypt(byte[] KEY, byte[] IV, byte[] TobeEncrypted, out byte[] Encrypted)
		{
			Encrypted = null;
			try
			{
				// Only the first 8 IV bytes and the first 24 key bytes are copied, so shorter
				// arrays throw IndexOutOfRangeException and longer ones are truncated. The initial
				// contents of the local arrays are overwritten.
				byte[] iv = {0,1,2,3,4,5,6,7};
				int i;
				for (i=0;i<8;i++)
					iv[i] = IV[i];
				byte[] key= {0,1,2,3,4,5,6,7,0,1,2,3,4,5,6,7,0,1,2,3,4,5,6,7};
				for (i=0;i<24;i++)
					key[i] = KEY[i];
				ICryptoTransform desEncrypt = des.CreateEncryptor(key, iv);
				Encrypted = desEncrypt.TransformFinalBlock(TobeEncrypted, 0, TobeEncrypted.Length); 
				des.Clear();
				// This method returns true or throws; it never returns false.
				return true;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public static bool Decrypt(byte[] KEY, byte[] IV, byte[] TobeDecrypted, out byte[] Decrypted)
		{
			Decrypted = null;
			try
			{
				byte[] iv = {0,1,2,3,4,5,6,7};
				int i;
				for (i=0;i<8;i++)
				{
					iv[i] = IV[i];
				}
				byte[] key= {0,1,2,3,4,5,6,7,0,1,2,3,4,5,6,7,0,1,2,3,4,5,6,7};
				for (i=0;i<24;i++)
				{
					key[i] = KEY[i];
				}
				ICryptoTransform desDecrypt = des.CreateDecryptor(key, iv);
				// A wrong key or corrupted data usually fails the PKCS7 padding check and throws
				// CryptographicException.
				Decrypted = desDecrypt.TransformFinalBlock(TobeDecrypted, 0, TobeDecrypted.Length);
				des.Clear();

			}
			catch (Exception e)
			{
				throw e;
			}
			return true;			
		}

		public static byte[] HexStringToByteArray(string s) 
		{
			// Each byte takes two hex digits, high nibble first, so "1F" gives 1*16+15 = 31. An
			// odd trailing character is ignored.
			byte[] buf = new byte[s.Length / 2];
			for (int i = 0; i < buf.Length; i++)
				buf[i] = (byte)(chr2hex(s.Substring(i * 2, 1)) * 0x10 + chr2hex(s.Substring(i * 2 + 1, 1)));
			return buf;
		}
		private static byte chr2hex(string chr)
		{
			// Matching is case-insensitive, and any character that is not a hex digit falls
			// through to 0 instead of failing.
			switch (chr.ToUpper())
			{
				case "0":
					return 0;
				case "1":
					return 1;
				case "2":
					return 2;
				case "3":
					return 3;
				case "4":
					return 4;
				case "5":
					return 5;
				case "6":
					return 6;
				case "7":
					return 7;
				case "8":
					return 8;
				case "9":
					return 9;
				case "A":
					return 10;
				case "B":
					return 11;
				case "C":
					return 12;
				case "D":
					return 13;
				case "E":
					return 14;
				case "F":
					return 15;
			}
			return 0;
		}

		public static byte[] ConvertStringToByteArray(string s)
		{
			// Both conversions use UTF-8, so encrypted text round-trips, including non-ASCII
			// characters.
			return System.Text.Encoding.GetEncoding("utf-8").GetBytes(s);
		}
		public static string ConvertByteArrayToString(byte[] buf)
		{
			return System.Text.Encoding.GetEncoding("utf-8").GetString(buf);
		}

		public static byte[] FromBase64String(string s)
		{
			// This throws FormatException for text that is not valid Base64.
			return System.Convert.FromBase64String(s);
		}
		public static string ToBase64String(byte[] buf)
		{
			return System.Convert.ToBase64String(buf);
		}
	}
}
