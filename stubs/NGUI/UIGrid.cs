// Stand-in for NGUI's UIGrid: lays its active children out in a row.
using UnityEngine;

/// <summary>Arranges child objects in a row of fixed-width cells.</summary>
public class UIGrid : MonoBehaviour
{
	/// <summary>Set to true to reposition on the next Update.</summary>
	public bool repositionNow;

	[SerializeField]
	private float m_cellWidth = 200f;

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Places the active children one cell apart along x, in child order.</summary>
	public void Reposition()
	{
		int index = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}

			child.localPosition = new Vector3(index * m_cellWidth, 0f, 0f);
			index++;
		}
	}
}
