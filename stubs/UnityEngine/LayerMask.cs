// Stand-in for Unity's LayerMask: a bit mask of layers, with the project's layer names.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A bit mask of layers; layer i is bit 1 &lt;&lt; i. Layer names are the project's fixed list.
	/// </summary>
	public struct LayerMask
	{
		private static readonly string[] s_layerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Popup", "LoadingScreen", "Dialog",
		};

		private int m_mask;

		/// <summary>The mask as an int.</summary>
		public int value { get { return m_mask; } set { m_mask = value; } }

		/// <summary>Mask from an int.</summary>
		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_mask = intVal;
			return mask;
		}

		/// <summary>The mask as an int.</summary>
		public static implicit operator int(LayerMask mask) { return mask.m_mask; }

		/// <summary>Index of the named layer, or -1.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(s_layerNames, layerName);
		}

		/// <summary>Name of the layer at an index, or "" for an unnamed one.</summary>
		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < s_layerNames.Length ? s_layerNames[layer] : "";
		}

		/// <summary>Mask with a bit for each named layer; unknown names are skipped.</summary>
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null) throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
