/*
 * Marks a banana as Small or Big for EatBananasGame's clips and colors.
 */
using UnityEngine;

public class BananaType : MonoBehaviour
{
    public enum BananaTypes
    {
        Small,
        Big
    }

    public BananaTypes bananaType;
}
