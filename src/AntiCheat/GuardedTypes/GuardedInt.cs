using System;
using UnityEngine;

namespace AntiCheat.GuardedTypes
{
	using Detector;
	
	/// <summary>
	/// GuardedInt
	/// </summary>
	[Serializable]
	public struct GuardedInt : IEquatable<GuardedInt>
	{
		[SerializeField]
		int currentKey;
		[SerializeField]
		int currentOffset;
		[SerializeField]
		int guardedValue;
		[SerializeField]
		bool init;
		[SerializeField]
		float honeypot;

		static int defaultKey = 167528;
		static int defaultOffset = -1568;

		/// <summary>
		/// Stores the given value as it is. The implicit conversion passes it in already encrypted
		/// and then resets honeypot.
		/// </summary>
		private GuardedInt(int value)
		{
			currentKey = defaultKey;
			guardedValue = value;
			currentOffset = defaultOffset;
			honeypot = value * 0.001f;
			init = true;
		}

		#region Public methods
		/// <summary>
		/// Decrypt under the old key and offset before replacing them, or the value is lost. The
		/// key magnitude lies in 111111..999998 and its sign is random.
		/// </summary>
		public void SetNewKey()
		{
			guardedValue = InternalDecrypt();
			int key = UnityEngine.Random.Range(111111, 999999);
			if (UnityEngine.Random.value < 0.5f)
			{
				key = -key;
			}
			
			currentKey = key;
			currentOffset = NewOffset(guardedValue);
			guardedValue = Encrypt(guardedValue, currentKey, currentOffset);
		}

		public static void SetNewDefaultKey(int newKey)
		{
			defaultKey = newKey;
		}

		/// <summary>
		/// Decrypt runs before currentKey changes, for the same reason.
		/// </summary>
		public void ApplyNewDefaultKey()
		{
			if(currentKey != defaultKey)
			{
				guardedValue = InternalDecrypt();
				currentOffset = NewOffset(guardedValue);
				guardedValue = Encrypt(guardedValue, defaultKey, currentOffset);
				currentKey = defaultKey;
			}
		}
		#endregion Public methods

		#region Encryption
		public static int Encrypt(int value)
		{
			return Encrypt(value, 0, 0);
		}

		/// <summary>
		/// A key of 0 falls back to the default key and default offset, which is what Encrypt(int)
		/// relies on.
		/// </summary>
		private static int Encrypt(int value, int key, int offset)
		{
			if (key == 0)
			{
				value += defaultOffset;
				return value ^ defaultKey;
			}
			else
			{
				value += offset;
				return value ^ key;
			}
		}

		public int GetEncrypted()
		{
			return guardedValue;
		}
		#endregion Encription
		
		#region Decryption
		// Note that this method is NOT Static, as it needs to use our non-static key
		// Note also that this method is private. Make it public if needed, but it is recommended to seal anything of this nature 
		// whenever possible.
		private int Decrypt(int value, int key)
		{
			value ^= key;
			return value - currentOffset;
		}

		/// <summary>
		/// A default or freshly deserialized struct has init false. It is set up as an encrypted 0,
		/// so it reads as 0.
		/// </summary>
		private int InternalDecrypt()
		{
			if (!init)
			{
				currentKey = defaultKey;
				guardedValue = Encrypt(0);
				currentOffset = defaultOffset;
				honeypot = 0;
				init = true;
			}
			return Decrypt(guardedValue, currentKey);
		}
		#endregion Decritption
		#region HELPER/SUPPORT METHODS

		/// <summary>
		/// Generates a new offset so that compressing attempts does not work across instances.
		/// Ensures that value + offset will have 6 figures
		/// </summary>
		private int NewOffset(int value)
		{
			if (UnityEngine.Random.value > 0.5f)
			{
				return UnityEngine.Random.Range(100000 - value, 999999 - value);
			}
			else
			{
				return UnityEngine.Random.Range(-999999 - value, -100000 - value);
			}
		}
		#endregion
		#region Operators
		/// <summary>
		/// honeypot keeps value * 0.001 in plain form. This returns false when it no longer matches
		/// the decrypted value; it is rounded back, as the float product can fall just short.
		/// </summary>
		public bool IsValid()
		{
			if(Mathf.RoundToInt(honeypot*1000) != InternalDecrypt())
			{
				return false;
			}
			return true;
		}
		
		public override bool Equals(object obj)
		{
			if (obj is GuardedInt)
			{
				return Equals((GuardedInt)obj);
			}
			return false;
		}
		
		public bool Equals(GuardedInt obj)
		{
			// With the same key and offset, comparing ciphertext is enough. Otherwise both sides
			// are decrypted.
			if (this.currentKey == obj.currentKey && this.currentOffset == obj.currentOffset)
			{
				return this.guardedValue == obj.guardedValue;
			}
			return InternalDecrypt() == obj.InternalDecrypt();
		}
		
		public override string ToString()
		{
			return InternalDecrypt().ToString();
		}
		
		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}
		
		public static implicit operator int(GuardedInt value)
		{
			return value.InternalDecrypt();
		}
		
		public static implicit operator GuardedInt(int value)
		{
			GuardedInt guardedInt = new GuardedInt(Encrypt(value));
			guardedInt.honeypot = value * 0.001f;
			return guardedInt;
		}
		
		/// <summary>
		/// Each step draws a new offset, so the ciphertext changes even when the value repeats.
		/// </summary>
		public static GuardedInt operator ++(GuardedInt input)
		{
			var value = input.InternalDecrypt() + 1;
			input.currentOffset = input.NewOffset(value);
			input.guardedValue = Encrypt(value, input.currentKey, input.currentOffset);
			input.honeypot = value * 0.001f;
			return input;
		}

		public static GuardedInt operator --(GuardedInt input)
		{
			var value = input.InternalDecrypt() - 1;
			input.currentOffset = input.NewOffset(value);
			input.guardedValue = Encrypt(value, input.currentKey, input.currentOffset);
			input.honeypot = value * 0.001f;
			return input;
		}
		#endregion Operator
	}
}
