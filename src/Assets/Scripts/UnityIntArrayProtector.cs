using UnityEngine;

/// <summary>
/// Unity int array protector.
/// </summary>
public class UnityIntArrayProtector
{
	/// <summary>
	/// The encrypted buffer
	/// </summary>
	byte[] aBuffer;

	/// <summary>
	/// The encrypted bufferindex.
	/// </summary>
	int aBufferIndex;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="UnityIntArrayProtector"/> class.
	/// </summary>
	/// <param name='a'>
	/// A integer array for UnityIntArrayProtector class.
	/// </param>
	public UnityIntArrayProtector (int[] a)
	{
		UnityMemoryProtector.Encrypt(a, ref aBuffer, ref aBufferIndex);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="UnityIntArrayProtector"/> class.
	/// </summary>
	/// <param name='length'>
	/// Length.
	/// </param>
	public UnityIntArrayProtector (int length)
	{
		int[] a = new int[length];
		UnityMemoryProtector.Encrypt(a, ref aBuffer, ref aBufferIndex);
	}

	/// <summary>
	/// Gets or sets the <see cref="UnityIntArrayProtector"/> at the specified index.
	/// </summary>
	/// <param name='index'>
	/// The index.
	/// </param>
	public int this[int index]{
		get{
			int[] a = null;
			UnityMemoryProtector.Decrypt(ref a, aBuffer, aBufferIndex);
			return a[index];
		}
		set{
			int[] a = null;
			UnityMemoryProtector.Decrypt(ref a, aBuffer, aBufferIndex);
			a[index] = value;
			UnityMemoryProtector.Encrypt(a, ref aBuffer, ref aBufferIndex);
		}
	}
}
