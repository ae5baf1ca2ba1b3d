// Stand-in for Unity's Touch: one finger's state on the screen.
namespace UnityEngine
{
	/// <summary>
	/// One finger on the screen: where it is, how far it moved, and its phase.
	/// </summary>
	public struct Touch
	{
		private int m_fingerId;
		private Vector2 m_position;
		private Vector2 m_deltaPosition;
		private TouchPhase m_phase;

		/// <summary>Makes a touch (the player's input builds these).</summary>
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			m_fingerId = fingerId;
			m_position = position;
			m_deltaPosition = deltaPosition;
			m_phase = phase;
		}

		/// <summary>Id of the finger.</summary>
		public int fingerId { get { return m_fingerId; } set { m_fingerId = value; } }
		/// <summary>Screen position in pixels.</summary>
		public Vector2 position { get { return m_position; } set { m_position = value; } }
		/// <summary>Movement since the last frame, in pixels.</summary>
		public Vector2 deltaPosition { get { return m_deltaPosition; } set { m_deltaPosition = value; } }
		/// <summary>Stage of the touch.</summary>
		public TouchPhase phase { get { return m_phase; } set { m_phase = value; } }
	}
}
