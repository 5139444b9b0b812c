/*
 * Encrypt lays each value out as 4 bytes in BitConverter order, draws a key from 1 to 9999 and
 * XORs every byte with a mask built from the key and the byte's position. Decrypt applies the same
 * XOR, which restores the bytes, and reads length / 4 values back. The key returned in
 * aBufferIndex must go back to Decrypt together with its buffer.
 */
using System;

// Keeps an array as bytes masked with a key (aBufferIndex), and turns them back.
public static class UnityMemoryProtector
{
	static byte Mask(int iKey, int iIndex)
	{
		// E.g. key 1 gives 31 at index 0 and 48 at index 1.
		return (byte)((iKey * 31 + iIndex * 17) & 0xFF);
	}

	static byte[] Encode(byte[] aPlain, int iKey)
	{
		byte[] aBuffer = new byte[aPlain.Length];
		for (int i = 0; i < aPlain.Length; ++i)
		{
			aBuffer[i] = (byte)(aPlain[i] ^ Mask(iKey, i));
		}
		return aBuffer;
	}

	public static void Encrypt(int[] a, ref byte[] aBuffer, ref int aBufferIndex)
	{
		byte[] aPlain = new byte[a.Length * 4];
		for (int i = 0; i < a.Length; ++i)
		{
			Array.Copy(BitConverter.GetBytes(a[i]), 0, aPlain, i * 4, 4);
		}
		aBufferIndex = UnityEngine.Random.Range(1, 10000);
		aBuffer = Encode(aPlain, aBufferIndex);
	}

	public static void Encrypt(float[] a, ref byte[] aBuffer, ref int aBufferIndex)
	{
		byte[] aPlain = new byte[a.Length * 4];
		for (int i = 0; i < a.Length; ++i)
		{
			Array.Copy(BitConverter.GetBytes(a[i]), 0, aPlain, i * 4, 4);
		}
		aBufferIndex = UnityEngine.Random.Range(1, 10000);
		aBuffer = Encode(aPlain, aBufferIndex);
	}

	public static void Decrypt(ref int[] a, byte[] aBuffer, int aBufferIndex)
	{
		byte[] aPlain = Encode(aBuffer, aBufferIndex);
		// Leftover bytes beyond a multiple of 4 are dropped.
		a = new int[aPlain.Length / 4];
		for (int i = 0; i < a.Length; ++i)
		{
			a[i] = BitConverter.ToInt32(aPlain, i * 4);
		}
	}

	public static void Decrypt(ref float[] a, byte[] aBuffer, int aBufferIndex)
	{
		byte[] aPlain = Encode(aBuffer, aBufferIndex);
		a = new float[aPlain.Length / 4];
		for (int i = 0; i < a.Length; ++i)
		{
			a[i] = BitConverter.ToSingle(aPlain, i * 4);
		}
	}
}
