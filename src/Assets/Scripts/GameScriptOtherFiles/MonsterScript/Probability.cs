using System.Collections.Generic;

// A bag of the numbers 0..99 in random order; each IsProb draws one and compares it with the percent,
// so every 100 draws succeed exactly that many times.
public class Probability
{
	private List<int> m_ListBag = new List<int>();

	public Probability()
	{
	}

	public void Create()
	{
		m_ListBag.Clear();
		for (int i = 0; i < 100; ++i)
		{
			m_ListBag.Add(i);
		}
		for (int i = m_ListBag.Count - 1; i > 0; --i)
		{
			int iSwap = UnityEngine.Random.Range(0, i + 1);
			int iTemp = m_ListBag[i];
			m_ListBag[i] = m_ListBag[iSwap];
			m_ListBag[iSwap] = iTemp;
		}
	}

	public bool IsProb(int iPercent)
	{
		if (0 == m_ListBag.Count)
		{
			Create();
		}
		int iValue = m_ListBag[m_ListBag.Count - 1];
		m_ListBag.RemoveAt(m_ListBag.Count - 1);
		return iValue < iPercent;
	}
}
