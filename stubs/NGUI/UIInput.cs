// Stand-in for NGUI's UIInput: a text field whose value is shown by its label; the player types into the selected one.
using UnityEngine;

/// <summary>A text input field.</summary>
public class UIInput : MonoBehaviour
{
	/// <summary>The input that has keyboard focus, or null.</summary>
	public static UIInput selection;

	/// <summary>The label that shows the value (or defaultText while empty and not selected).</summary>
	public UILabel label;

	[SerializeField]
	private string m_value = "";

	[SerializeField]
	private string m_defaultText = "";

	static UIInput()
	{
		PlayerLoop.Resetting += () => selection = null;
	}

	/// <summary>The typed text; setting it shows it in the label.</summary>
	public string value
	{
		get { return m_value; }
		set
		{
			m_value = value ?? "";
			UpdateLabel();
		}
	}

	/// <summary>Text the label shows while the value is empty.</summary>
	public string defaultText
	{
		get { return m_defaultText; }
		set
		{
			m_defaultText = value ?? "";
			UpdateLabel();
		}
	}

	/// <summary>Whether this input has keyboard focus; true makes it the selection.</summary>
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
			{
				selection = this;
			}
			else if (selection == this)
			{
				selection = null;
			}

			UpdateLabel();
		}
	}

	private void OnEnable()
	{
		UpdateLabel();
	}

	private void OnDisable()
	{
		if (selection == this)
		{
			selection = null;
		}
	}

	private void UpdateLabel()
	{
		if (label == null)
		{
			return;
		}

		label.text = (m_value.Length == 0 && !isSelected) ? m_defaultText : m_value;
	}
}
