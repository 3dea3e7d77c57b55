/*
 * Scrolls the renderer's main texture by adding time-scaled speeds to a stored offset every frame,
 * in a Start coroutine that never ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 滚动贴图
/// </summary>
[RequireComponent(typeof(Material))]
public class ScrollUV : MonoBehaviour
{
    private Material _material;
    public float scrollSpeed_X = 5f;
    public float scrollSpeed_Y = 0.5f;

    private Vector2 vector = Vector2.zero;

    private IEnumerator Start()
    {
        _material = renderer.material;

        while (true)
        {
            if (Application.isPlaying)
            {
                // The offset is never wrapped: at scrollSpeed_X 5 it reaches 10 after two seconds.
                vector.x += Time.deltaTime * scrollSpeed_X;
                vector.y += Time.deltaTime * scrollSpeed_Y;
                _material.mainTextureOffset = vector;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Only the stored vector changes here; the material picks it up on the coroutine's next frame.
    /// </summary>
    public void Reset()
    {
        vector = Vector2.zero;
    }

    public Vector2 SetOffSet
    {
        set { vector = value; }
        get { return vector; }
    }
}
