/*
 * Shows the button's first child while the pointer is over it and hides it on exit; all pointer
 * events are ignored while the sprite's color is anything but white.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Events;

public class TaffInterfaceCapButton : MonoBehaviour 
{
	public void Start()
	{
		gameObject.GetOrAddComponent<MouseEventSystem> ().MouseEvent += OnInterfaceButtonTrigger;
		EduUtils.Events.MouseEventProccessor.Instance.captureMouseMouveEvents = true;
	}

	void OnInterfaceButtonTrigger (GameObject target, MouseEventType type)
	{
		if (GetComponent<SpriteRenderer> ().color != Color.white)
		{
				return;
		}

		if (type == MouseEventType.ENTER || type == MouseEventType.OVER)
		{
			transform.GetChild (0).gameObject.SetActive (true);
		}

		if (type == MouseEventType.EXIT)
		{
			transform.GetChild (0).gameObject.SetActive (false);
		}
	}
}
