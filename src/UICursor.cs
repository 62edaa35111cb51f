/*
 * Swaps the system cursor for cursorTexture in ShowHand and restores the default cursor in
 * HideHand, which also runs whenever the object is enabled.
 */
using UnityEngine;

public class UICursor : MonoBehaviour
{
	public Texture2D cursorTexture;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot = Vector2.zero;

	void OnEnable ()
	{
		HideHand ();
	}


    public void ShowHand()
    {
		Cursor.SetCursor (cursorTexture, hotSpot, cursorMode);
    }

    public void HideHand()
    {
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
