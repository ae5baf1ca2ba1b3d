/*
 * Moves the camera while the player drags, through IT_Gesture drag events that are subscribed only
 * while the component is enabled. Each drag step moves the camera against the finger's delta,
 * scaled by m_speed, then clamps it into bound and pins its height. IsMoving stays true from a
 * drag until that drag ends. SetEnabled ignores drags without unsubscribing from the events.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
		[SerializeField] Rect bound;
		[SerializeField] private float m_speed = 1f;
		[SerializeField] private float m_maxHeight = 10f;

		private bool m_isMoving = false;
		private bool m_isEnabled = true;
	// Use this for initialization
	void OnEnable () {
			IT_Gesture.onDraggingE += OnDragging;
			IT_Gesture.onDraggingEndE +=OnDraggingEnd;

			m_isMoving = false;
	}

		void OnDisable() {
				IT_Gesture.onDraggingE -= OnDragging;
				IT_Gesture.onDraggingEndE -=OnDraggingEnd;
		}

		private void OnDragging(DragInfo dragInfo){

				if(!m_isEnabled) {
						return;
				}
			
				Vector2 delta = dragInfo.delta;
				// Translate works in the camera's local axes, so on a tilted camera the local y
				// movement ends up partly in world z.
				transform.Translate(-delta.x * m_speed, -delta.y *m_speed, 0);
				// The Rect's x range limits world x, and its y range limits world z.
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, bound.xMin, bound.xMax), m_maxHeight , Mathf.Clamp(transform.position.z, bound.yMin, bound.yMax));
				
				m_isMoving = true;
		}
		
		private void OnDraggingEnd(DragInfo dragInfo){
				m_isMoving = false;	
		}

		public void SetEnabled(bool isEnabled) {
				m_isEnabled = isEnabled;
		}

		public bool IsEnabled() {
				return m_isEnabled;
		}

		public bool IsMoving() {
				return m_isMoving;
		}

}
