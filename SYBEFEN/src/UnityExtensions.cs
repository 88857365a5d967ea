using UnityEngine;

public static class UnityExtensions
{
    /// <summary>
    /// The point where a ray from the rect's centre at the given angle (0 = right, 90 = up) leaves
    /// the rect.
    /// </summary>
    public static Vector2 GetEdgeCoordinates(Rect rect, int angleInDegrees)
    {
        float radians = angleInDegrees * Mathf.PI / 180;
        Vector2 direction = new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));

        // The ray meets the vertical edges after (width / 2) / |x| and the horizontal ones after
        // (height / 2) / |y|; the nearer one is the edge it leaves through.
        float toSide = direction.x != 0 ? rect.width / 2 / Mathf.Abs(direction.x) : float.MaxValue;
        float toTopOrBottom = direction.y != 0 ? rect.height / 2 / Mathf.Abs(direction.y) : float.MaxValue;

        return rect.center + direction * Mathf.Min(toSide, toTopOrBottom);
    }
}
