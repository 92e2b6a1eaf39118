// Stand-in for the 2DxFX sprite effects: components that mark an effect on a sprite; nothing is drawn.
using UnityEngine;

[ExecuteInEditMode]
public class _2dxFX_GrayScale : MonoBehaviour { }

[ExecuteInEditMode]
public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    /// <summary>How far the sprite has dissolved, from 0 (whole) to 1 (gone).</summary>
    public float Desintegration;
}
