/*
 * General-purpose extension methods: random choice and shuffle for arrays, order-keeping set
 * difference, Transform position setters that change a single axis, orthographic viewport
 * measures, bounds checks and tk2d colour codes. Each method stands alone and shares no state. All
 * randomness comes from UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ProjectExtensions
{
    public static T Choice<T>(this T[] array)
    {
        // The int overload of Random.Range excludes its upper bound, so every index can come up.
        // An empty array has no valid index and makes the lookup throw.
        return array[Random.Range(0, array.Length)];
    }

    public static void ClearChildren(this Transform transform)
    {
        // Walks from the last child down, so the loop index stays valid whatever the child count
        // does.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Builds a new list that keeps the original order and any duplicates not found in the other
    /// array.
    /// </summary>
    public static List<T> Except<T>(this List<T> list, T[] other)
    {
        List<T> result = new List<T>();
        foreach (T item in list)
        {
            if (System.Array.IndexOf(other, item) < 0)
            {
                result.Add(item);
            }
        }
        return result;
    }

    public static T[] Except<T>(this T[] array, List<T> other)
    {
        List<T> result = new List<T>();
        foreach (T item in array)
        {
            if (!other.Contains(item))
            {
                result.Add(item);
            }
        }
        return result.ToArray();
    }

    public static Rect GetViewportRect2D(this Camera camera)
    {
        // For an orthographic camera: orthographicSize 5 and aspect 1.6 give a 16 × 10 world-unit
        // area.
        Vector2 size = camera.GetViewportSize();
        Vector3 center = camera.transform.position;
        // The rect is centred on the camera's x and y.
        return new Rect(center.x - size.x / 2f, center.y - size.y / 2f, size.x, size.y);
    }

    public static Vector2 GetViewportSize(this Camera camera)
    {
        float height = camera.orthographicSize * 2f;
        return new Vector2(height * camera.aspect, height);
    }

    public static bool HasIndex<T>(this T[] array, int index)
    {
        // A null collection counts as having no index.
        return array != null && index >= 0 && index < array.Length;
    }

    public static bool HasIndex<T>(this List<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    public static void SetActiveWithCheck(this GameObject gameObject, bool active)
    {
        // Avoids calling SetActive when the object is already in the requested state.
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }

    public static void SetLocalPositionX(this Transform transform, float x)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }

    public static void SetPositionX(this Transform transform, float x)
    {
        Vector3 position = transform.position;
        position.x = x;
        transform.position = position;
    }

    public static void SetPositionXY(this Transform transform, Vector2 xy)
    {
        transform.position = new Vector3(xy.x, xy.y, transform.position.z);
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
    }

    public static T[] Shuffle<T>(this T[] array)
    {
        // Shuffles a shallow copy, leaving the caller's array in its original order.
        T[] result = (T[])array.Clone();
        for (int i = result.Length - 1; i > 0; i--)
        {
            // Each swap partner is drawn from 0 to i inclusive, which gives a uniform Fisher–Yates
            // shuffle.
            int j = Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }

    // tk2d inline styling: ^C followed by the colour as RRGGBBAA
    public static string ToTk2dTextColorCode(this Color color)
    {
        // Converting to Color32 maps each channel to 0–255, so white becomes "^CFFFFFFFF".
        Color32 c = color;
        return string.Format("^C{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
    }
}
