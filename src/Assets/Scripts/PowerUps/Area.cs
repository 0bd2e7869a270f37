using UnityEngine;

// A rectangle around this object's position, in world units
public class Area : MonoBehaviour
{
    public Vector2 size = new Vector2(100f, 100f);

    public Vector3 GetRandomPosition()
    {
        Vector3 center = transform.position;
        return new Vector3(center.x + Random.Range(-size.x, size.x) * 0.5f, center.y + Random.Range(-size.y, size.y) * 0.5f, center.z);
    }
}
