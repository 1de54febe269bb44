// Stand-in for 2D Toolkit (headless): a button that sends its message to its target object when clicked (SimulateClick).
using System.Reflection;
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = string.Empty;
	// Local change to 2D Toolkit: handed to the message's method when that method takes one argument.
	public int messageIndex;

	public AudioClip buttonDownSound;
	public AudioClip buttonUpSound;
	public AudioClip buttonPressedSound;

	/// <summary>
	/// What a press and release on the button does: SendMessage(messageName[, messageIndex]) to targetObject,
	/// with messageIndex when a behaviour of the target has a one-argument method of that name.
	/// Returns false (and sends nothing) when the button is disabled or inactive, or has no target or message.
	/// </summary>
	public bool SimulateClick()
	{
		if (!enabled || !gameObject.activeInHierarchy || targetObject == null || string.IsNullOrEmpty(messageName))
		{
			return false;
		}
		if (TargetTakesArgument())
		{
			targetObject.SendMessage(messageName, messageIndex);
		}
		else
		{
			targetObject.SendMessage(messageName);
		}
		return true;
	}

	private bool TargetTakesArgument()
	{
		foreach (Component behaviour in targetObject.GetComponents(typeof(MonoBehaviour)))
		{
			for (System.Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == messageName && method.GetParameters().Length == 1)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
