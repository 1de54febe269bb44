// The game's text input widget: the label that holds the typed text, and whether the field has the focus.
using UnityEngine;

public class UITextInput : MonoBehaviour
{
	public UnityEngine.UI.Text inputLabel;
	public bool isSelected;
}
