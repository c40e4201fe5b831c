using System;
using System.IO.Hashing;

namespace AntiCheat.Hash
{
	/// <summary>
	/// The 32-bit xxHash of the first len bytes, handed on to System.IO.Hashing.
	/// </summary>
	public static class xxHash
	{
		public static uint CalculateHash(byte[] buf, int len, uint seed)
		{
			return XxHash32.HashToUInt32(new ReadOnlySpan<byte>(buf, 0, len), (int)seed);
		}
	}
}
