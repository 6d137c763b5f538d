/*
 * Gives the edges and size of the main camera's visible area in world units. Each value is
 * recomputed from the screen corners on every read.
 */
using UnityEngine;

// утилита, которая определяет границы экрана
public static class GetScreen
{
    public static float left
    {
        get
        {
            return Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        }
    }
    public static float right
    {
        get
        {
            // Top-right screen corner in world space; width and height are the differences between
            // edges, so left -5 and right 5 give a width of 10.
            return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f)).x;
        }
    }
    public static float bottom
    {
        get
        {
            return Camera.main.ScreenToWorldPoint(Vector3.zero).y;
        }
    }
    public static float top
    {
        get
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f)).y;
        }
    }

    public static float width
    {
        get
        {
            return right - left;
        }
    }
    public static float height
    {
        get
        {
            return top - bottom;
        }
    }
}
