/*
 * Ties one level's root object to the rooster sequence that RoosterGrainGame animates.
 */
using UnityEngine;
using EduUtils.Visual;

public class RoosterLevel : MonoBehaviour
{
	public ObjectSequence rooster;
}
