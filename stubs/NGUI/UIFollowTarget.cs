// Stand-in for NGUI's UIFollowTarget (HUD add-on): keeps a UI object over a world target and hides it when the target is not seen.
using UnityEngine;

/// <summary>Moves this UI object to the screen point of a world target each frame.</summary>
public class UIFollowTarget : MonoBehaviour
{
	/// <summary>The world object to follow.</summary>
	public Transform target;

	/// <summary>The camera that sees the target.</summary>
	public Camera gameCamera;

	/// <summary>The camera that draws this UI object.</summary>
	public Camera uiCamera;

	/// <summary>Deactivate the children while the target is inactive or off screen.</summary>
	public bool disableIfInvisible = true;

	private void LateUpdate()
	{
		if (gameCamera == null || uiCamera == null)
		{
			return;
		}

		bool visible = false;
		if (target != null && target.gameObject.activeInHierarchy)
		{
			Vector3 screen = gameCamera.WorldToScreenPoint(target.position);
			visible = screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;

			// UI space: pixels from the screen centre, under the UI camera.
			transform.localPosition = new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, 0f);
		}

		if (!disableIfInvisible)
		{
			return;
		}

		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child.activeSelf != visible)
			{
				child.SetActive(visible);
			}
		}
	}
}
