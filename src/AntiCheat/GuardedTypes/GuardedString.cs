/*
 * Keeps a string in memory XORed character by character with a key and decodes it only when read.
 * Converting from a string encrypts it with the default key and keeps the plain text in honeypot.
 * Each decode compares the result with that honeypot and calls CheatDetecting.OnCheatDetected when
 * they differ. A default, uninitialized struct is set up on its first decode as an empty string
 * under the default key.
 */
using System;
using UnityEngine;

namespace AntiCheat.GuardedTypes
{
	using Detector;
	
	/// <summary>
	/// GuardedString
	/// </summary>
	[Serializable]
	public struct GuardedString : IEquatable<GuardedString>
	{
		[SerializeField]
		string currentKey;

		[SerializeField]
		string guardedValue;

		[SerializeField]
		bool init;

		[SerializeField]
		string honeypot;

		/// <summary>
		/// Used whenever EncryptDecrypt gets a null or empty key. Changing it through
		/// SetNewDefaultKey re-encodes nothing until ApplyNewDefaultKey is called on each instance.
		/// </summary>
		static string defaultKey = "1e8of64x";

		private GuardedString(string value)
		{
			currentKey = defaultKey;
			guardedValue = value;
			honeypot = string.Empty;
			init = true;
		}
			

		#region Public methods
		public static void SetNewDefaultKey(string newKey)
		{
			defaultKey = newKey;
		}

		public void ApplyNewDefaultKey()
		{
			if(currentKey != defaultKey)
			{
				// XOR undoes itself, so one routine decodes under the old key and re-encodes under
				// the new one.
				guardedValue = InternalDecrypt();
				guardedValue = EncryptDecrypt(guardedValue, defaultKey);	
				currentKey = defaultKey;
			}
		}
		#endregion Public methods

		#region Encryption
		/// <summary>
		/// The encryption is a simple Xor encryption. It is not secure, but it will stop
		/// the values being easily read in memory, or serialized in net packets.
		/// </summary>
		public static string EncryptDecrypt(string value)
		{
			return EncryptDecrypt(value, string.Empty);
		}

		public static string EncryptDecrypt(string value, string key)
		{
			if(string.IsNullOrEmpty(key))
			{
				key = defaultKey;
			}
			int keyLen = key.Length;
			int strLen = value.Length;
			char[] output = new char[strLen];
			
			for (int i = 0; i < strLen; ++i)
			{
				// The key repeats cyclically. With an 8-character key, index 9 uses key[1], and a
				// 3-character value with key "ab" uses key indices 0, 1, 0.
				output[i] = (char)(value[i] ^ key[i % keyLen]);
			}
			return new string(output);
		}

		public string GetEncrypted()
		{
			return guardedValue;
		}
		#endregion Encription
		#region Decryption
		// Note that this method is NOT Static, as it needs to use our non-static key
		private string InternalDecrypt()
		{
			if (!init)
			{
				currentKey = defaultKey;
				// An empty input gives an empty output, so a default struct reads as "".
				guardedValue = EncryptDecrypt(string.Empty);
				honeypot = string.Empty;
				init = true;
			}
			string decrypted = EncryptDecrypt(guardedValue, currentKey);
			// An empty honeypot skips the check; this covers default structs and values made from
			// an empty string.
			if(!string.IsNullOrEmpty(honeypot))
			{
				if(honeypot != decrypted)
				{
					CheatDetecting.OnCheatDetected();
				}
			}
			return decrypted;
		}
		#endregion Decritption
		#region Operators
		
		public override string ToString()
		{
			return InternalDecrypt();
		}
		
		public override bool Equals(object obj)
		{
			if (obj is GuardedString)
			{
				return Equals((GuardedString)obj);
			}
			return false;
		}
		
		public bool Equals(GuardedString obj)
		{
			// With equal keys, XOR is one-to-one, so the ciphertexts are compared directly without
			// decoding either side.
			if (this.currentKey == obj.currentKey)
			{
				return this.guardedValue == obj.guardedValue;
			}
			return InternalDecrypt() == obj.InternalDecrypt();
		}
		
		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}
		
		public static implicit operator GuardedString(string value)
		{
			GuardedString guardedString = new GuardedString(EncryptDecrypt(value));
			guardedString.honeypot = value;
			return guardedString;
		}
		
		public static implicit operator string(GuardedString value)
		{
			// A null or empty ciphertext returns "" without decoding, so the honeypot check is not
			// run.
			if(string.IsNullOrEmpty(value.guardedValue))
			{
				return string.Empty;
			}
			return value.InternalDecrypt();
		}
		#endregion Operator
	}
}
