using UnityEngine;

/// <summary>
/// Unity float array protector.
/// </summary>
public class UnityFloatArrayProtector
{
	/// <summary>
	/// The encrypted buffer.
	/// </summary>
	byte[] aBuffer;

	/// <summary>
	/// The encrypted buffer index.
	/// </summary>
	int aBufferIndex;

	/// <summary>
	/// Initializes a new instance of the <see cref="UnityFloatArrayProtector"/> class.
	/// </summary>
	/// <param name='a'>
	/// A float array for UnityFloatArrayProtector class.
	/// </param>
	public UnityFloatArrayProtector (float[] a)
	{
		UnityMemoryProtector.Encrypt(a, ref aBuffer, ref aBufferIndex);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="UnityFloatArrayProtector"/> class.
	/// </summary>
	/// <param name='length'>
	/// Length.
	/// </param>
	public UnityFloatArrayProtector (int length)
	{
		float[] a = new float[length];
		UnityMemoryProtector.Encrypt(a, ref aBuffer, ref aBufferIndex);
	}

	/// <summary>
	/// Gets or sets the <see cref="UnityFloatArrayProtector"/> at the specified index.
	/// </summary>
	/// <param name='index'>
	/// The index.
	/// </param>
	public float this[int index]{
		get{
			float[] a = null;
			UnityMemoryProtector.Decrypt(ref a, aBuffer, aBufferIndex);
			return a[index];
		}
		set{
			float[] a = null;
			UnityMemoryProtector.Decrypt(ref a, aBuffer, aBufferIndex);
			a[index] = value;
			UnityMemoryProtector.Encrypt(a, ref aBuffer, ref aBufferIndex);
		}
	}
}
