/*
 * Marks a GameObject with the obstacle type that RunningStrutGame reads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ObstacleType : MonoBehaviour {
    public ObstacleTypeEnum obstacleType;
}
