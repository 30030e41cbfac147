/*
 * Each frame, moves the object toward the cursor's world position, clamped to the serialized
 * bounds.
 */
using UnityEngine;

public class MouseFollow2D : MonoBehaviour
{
    private void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        mousePosition.x = Mathf.Clamp(mousePosition.x, bounds.xMin, bounds.xMax);
        mousePosition.y = Mathf.Clamp(mousePosition.y, bounds.yMin, bounds.yMax);

        // マウスの位置にオブジェクトを追従させる。
        transform.position = Vector2.Lerp(transform.position, mousePosition, followStrength);
    }

    [SerializeField] private Bounds bounds;
    /// <summary>
    /// This is the fraction of the remaining distance covered per frame: 0 never moves and 1 snaps
    /// to the cursor. At 0.5, a gap of 8 units becomes 4, then 2. The pace depends on frame rate
    /// because deltaTime is not used.
    /// </summary>
    [SerializeField][Range(0f, 1f)] private float followStrength;

    [System.Serializable]
    public class Bounds
    {
    public float xMin;
    public float xMax;
    public float yMin;
    public float yMax;
    }


}
