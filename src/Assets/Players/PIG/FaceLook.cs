/*
 * Stores a facing direction and the object's X position captured at Start.
 */
using UnityEngine;
using DG.Tweening;

public class FaceLook : MonoBehaviour
{
    public FaceLookEnum faceLook;
    public float originalPositionX;
	  // Use this for initialization
    public void Start()
    {
        originalPositionX = transform.position.x;
    }
}
