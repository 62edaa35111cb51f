// Stand-in for the 2DxFX shader effects: with no rendering here, the grayscale effects are plain components.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
}

public class _2dxFX_AL_GrayScale : MonoBehaviour
{
}
