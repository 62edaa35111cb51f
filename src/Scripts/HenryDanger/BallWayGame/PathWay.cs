/*
 * Holds one path's DoorWay gates and opens or closes every one of them together.
 */
using UnityEngine;

public class PathWay : MonoBehaviour
{
    public DoorWay[] gates;

    public void CloseGates()
    {
        foreach(var c in gates)
        {
            c.CloseDoor();
        }
    }

    public void OpenGates()
    {
        foreach(var c in gates)
        {
            c.OpenDoor();
        }
    }
}
