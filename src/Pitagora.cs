using UnityEngine;

/// <summary>
/// Pythagoras' theorem: the distance between two points is the hypotenuse of the right triangle
/// whose catheti are their x and y differences (the game is flat, z is not used).
/// </summary>
public class Pitagora
{
    public float CalculateHypotenuse(Vector3 a, Vector3 b)
    {
        float x = b.x - a.x;
        float y = b.y - a.y;

        return Mathf.Sqrt(x * x + y * y);
    }
}
