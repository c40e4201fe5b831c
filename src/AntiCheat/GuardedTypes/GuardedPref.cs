using UnityEngine;
using System.Text;
using System;
using AntiCheat.Hash;

namespace AntiCheat.GuardedTypes
{
	/// <summary>
	/// Wraps PlayerPrefs. The key name is transformed with cryptoKey, and the value is transformed
	/// with a mixed key and followed by a 4-byte xxHash of its plaintext, so edits show up on read.
	/// </summary>
	public struct GuardedPref {

		static string defaultCryptoKey = "<default-crypto-key>"; 	// Default key used if none is passed


		/// <summary>
		/// Changing the default key changes the mixed key for every value. Values saved before the
		/// change then fail the hash check and read back as the default. Key names do not use it,
		/// so those entries are still found.
		/// </summary>
		public static void NewDefaultKey(string newKey) {
			defaultCryptoKey = newKey;
		}
		
		public static void SetString(string key, string data, string cryptoKey) {		
					
			// The key name uses cryptoKey alone, but the data uses the mixed key. Reading needs
			// the same cryptoKey and the same default key.
			PlayerPrefs.SetString(EncryptKey (key, cryptoKey), EncryptData (data, MixKey (cryptoKey)));	// Crazy mixing to make data more secure;
			
		}
		
		
		
		// Get the string with an empty default value
		public static string GetString(string key, string cryptoKey) {
			return GetString (key, cryptoKey, string.Empty);	// Return an Empty string as no default value was given
		}
		
		
		
		
		public static string GetString(string key, string cryptoKey, string defaultValue) {

			if (!HasKey (key, cryptoKey)) {	// Key has not been saved yet
				return defaultValue;
			}
			
			// Stored layout is base64 of [encrypted UTF-8 bytes][4-byte hash, low byte first].
			byte[] encrypedData;
			try {
				encrypedData = Convert.FromBase64String(PlayerPrefs.GetString(EncryptKey(key, cryptoKey)));
			}
			catch (FormatException) {	// Not base64, so it was edited by hand
				return defaultValue;
			}
			int encrypedLength = encrypedData.Length;
			if (encrypedLength < 4) {	// Too short to hold the hash
				return defaultValue;
			}
			
			
			// Get hash in ecnrypted data. This is used to check it the where data has been tampered with
			byte[] hashInBytes = new byte[4];
			Buffer.BlockCopy(encrypedData, encrypedLength - 4, hashInBytes, 0, 4);
			uint hashInData = (uint) (hashInBytes[0] | (hashInBytes[1] << 8) | (hashInBytes[2] << 16) | (hashInBytes[3] << 24));
			
			// Data to decrypt
			byte[] dataToDecrypt = new byte[encrypedLength - 4];
			Buffer.BlockCopy(encrypedData, 0, dataToDecrypt, 0, encrypedLength - 4);
			byte[] rawData = DecryptData (dataToDecrypt, MixKey (cryptoKey));
			
			// Using the xxHASH algorithm to get a unique hash of the data
			uint dataHash = xxHash.CalculateHash(rawData, rawData.Length, 0);
			
			// A mismatch returns defaultValue instead of throwing, so a tampered value reads as if
			// never saved, though HasKey still reports it present.
			if (dataHash != hashInData) {	// Check if generated hash matches the one stored in the data
				Debug.Log(string.Format("DataHash: {0} : StoredHash: {1}", dataHash, hashInData));
				
			
				return defaultValue;
			}
			else {
				return Encoding.UTF8.GetString(rawData);
			}
		}


		/// <summary>
		/// Returns the stored base64 text as is, without decoding or checking the hash.
		/// </summary>
		public static string GetStringRawData(string key, string cryptoKey, string defaultValue) {
			
			if (!HasKey (key, cryptoKey)) {	// Key has not been saved yet
				return defaultValue;
			}
			return PlayerPrefs.GetString(EncryptKey(key, cryptoKey));
		}


		public static void DeleteKey(string key, string cryptoKey) {
					
			
			PlayerPrefs.DeleteKey (EncryptKey (key, cryptoKey));
		}
		
		
		
	// Create new mixed cryptoKey
	// =====================================================
	public static string MixKey(string key) {
			
			// Characters are interleaved, and the longer key's tail follows. Example: key "ab"
			// with default "XYZ" gives "aXbYZ".
			int lenKey1 = key.Length;
			int lenKey2 = defaultCryptoKey.Length;
			
			StringBuilder mixedCryptoKey = new StringBuilder(lenKey1 + lenKey2);
			for (int i = 0; i < (lenKey1 + lenKey2); i ++) {
				if (i < lenKey1) {
					mixedCryptoKey.Append(key[i]);	
				}
				if (i < lenKey2) {
					mixedCryptoKey.Append(defaultCryptoKey[i]);	
				}
			}
			
			return mixedCryptoKey.ToString();	// return the mixed up key
		}
		
// Check to see if a saved pref exists!!!
 public static bool HasKey(string key, string cryptoKey)
        {
            return PlayerPrefs.HasKey(EncryptKey(key, cryptoKey));
        }
		


		#region Encryption

		// Encrypt the keys that will be used to store the values in PlayerPrefs
		// =====================================================================
		public static string EncryptKey(string key, string cryptoKey) {
					
			// For extra security encrypt the keys
			key = GuardedString.EncryptDecrypt(key, cryptoKey);
			// Base64 keeps the stored key name to plain base64 characters, whatever EncryptDecrypt
			// produces.
			key = Convert.ToBase64String(Encoding.UTF8.GetBytes(key));
			return key;
		}		
		
		
		// Encrypt the Data and attach a hash at the end to check if the data has been tampered with when decrupting
		// ======================================================================================================
		static string EncryptData(string data, string cryptoKey) {
		
			// The hash covers the plaintext bytes, so GetString compares it after decrypting.
			byte[] rawBytes = System.Text.Encoding.UTF8.GetBytes(data);
	
			// Using the xxHASH algorithm to get a unique hash of the data
			uint dataHash = xxHash.CalculateHash(rawBytes, rawBytes.Length, 0);
		

			// Put the 4 byte hash into an array
			byte[] dataHashInBytes = new byte[4];
			// Low byte first. GetString and ValidData rebuild the hash in this same order.
			// Example: 0x12345678 is stored as 78 56 34 12.
			dataHashInBytes[0] = (byte) (dataHash & 0xff);
			dataHashInBytes[1] = (byte) ((dataHash >> 8) & 0xFF);
			dataHashInBytes[2] = (byte) ((dataHash >> 16) & 0xff);
			dataHashInBytes[3] = (byte) ((dataHash >> 24) & 0xff);


			// Encrypt the data
			byte[] encryptedData = Encoding.UTF8.GetBytes(GuardedString.EncryptDecrypt(data, cryptoKey));      
        	
			// Placed the data with it's hash in a new array
			int encryptedLength = encryptedData.Length;
			byte[] outputBytes = new byte[encryptedLength + 4];
			System.Buffer.BlockCopy(encryptedData, 0, outputBytes, 0, encryptedLength);
			System.Buffer.BlockCopy(dataHashInBytes, 0, outputBytes, encryptedLength, 4);
		
        	// Convert to b64 string and return
			return Convert.ToBase64String(outputBytes);
		}	
		
		// Decrypt the data
		// ================
		static byte[] DecryptData(byte[] encryptedData, string cryptoKey) {
			
			string data = Encoding.UTF8.GetString(encryptedData);
			return Encoding.UTF8.GetBytes(GuardedString.EncryptDecrypt(data, cryptoKey));
			
		}	
		#endregion
		
		
		
		
		// This wont return the value... it only passes back true or false if the data is correctly encrypted...
		public static bool ValidData(string key, string cryptoKey) {

			if (!HasKey (key, cryptoKey)) {	// Key has not been saved yet
				return false;
			}
			
			byte[] encrypedData;
			try {
				encrypedData = Convert.FromBase64String(PlayerPrefs.GetString(EncryptKey(key, cryptoKey)));
			}
			catch (FormatException) {	// Not base64, so it was edited by hand
				return false;
			}
			int encrypedLength = encrypedData.Length;
			if (encrypedLength < 4) {	// Too short to hold the hash
				return false;
			}
			
			
			// Get hash in ecnrypted data. This is used to check it the where data has been tampered with
			byte[] hashInBytes = new byte[4];
			Buffer.BlockCopy(encrypedData, encrypedLength - 4, hashInBytes, 0, 4);
			uint hashInData = (uint) (hashInBytes[0] | (hashInBytes[1] << 8) | (hashInBytes[2] << 16) | (hashInBytes[3] << 24));
			
			// Data to decrypt
			byte[] dataToDecrypt = new byte[encrypedLength - 4];
			Buffer.BlockCopy(encrypedData, 0, dataToDecrypt, 0, encrypedLength - 4);
			byte[] rawData = DecryptData (dataToDecrypt, MixKey (cryptoKey));
			
			// Using the xxHASH algorithm to get a unique hash of the data
			uint dataHash = xxHash.CalculateHash(rawData, rawData.Length, 0);

			return dataHash == hashInData;
			
		}
	
		
	}
}
