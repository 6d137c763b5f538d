/*
 * Sets up timed transitions on objects as GTransition records and hands each one to
 * GTransitions.Add. Every public starter goes through Add, which fills in the object, type,
 * duration, delay and the two callbacks; the starter then sets its own target fields on the record
 * it gets back. Fade, ShowItem and HideItem share Colors, which puts the values only in alpha,
 * while ColorFade carries full colors. PauseTransition and CompleteTransition act on an object
 * through GTransitions, not on a single record.
 */
using UnityEngine;

/// <summary>
/// Starts transitions on objects. Each runs for time seconds after delay: start is called when it
/// begins, end when it ends. Every callback may be null.
/// </summary>
public static class GEffects
{
    /// <summary>
    /// Registers the record before returning it, so callers set to, relative and the color fields
    /// on a record already passed to GTransitions.
    /// </summary>
    static GTransition Add(GameObject obj, TRANSITION_TYPE type, float time, float delay, Callback start, Callback end)
    {
        GTransition t = new GTransition();
        t.obj = obj;
        t.type = type;
        t.time = time;
        t.delay = delay;
        t.start = start;
        t.end = end;

        GTransitions.Add(t);
        return t;
    }

    // сдвиг на dx, dy
    public static void Move(GameObject obj, float time, float dx, float dy, float delay = 0, Callback start = null, Callback end = null)
    {
        // relative marks to as an offset rather than a point. Move(obj, 1, 2, 0) and MoveTo(obj,
        // 1, 2, 0) both store (2, 0, 0), and only this flag tells them apart.
        GTransition t = Add(obj, TRANSITION_TYPE.POSITION, time, delay, start, end);
        t.to = new Vector3(dx, dy, 0);
        t.relative = true;
    }

    // в точку x, y
    public static void MoveTo(GameObject obj, float time, float x, float y, float delay = 0, Callback start = null, Callback end = null)
    {
        Add(obj, TRANSITION_TYPE.POSITION, time, delay, start, end).to = new Vector3(x, y, 0);
    }

    // поворот на angle градусов вокруг z
    public static void Rotate(GameObject obj, float time, float angle, float delay = 0, Callback start = null, Callback end = null)
    {
        Add(obj, TRANSITION_TYPE.ROTATION, time, delay, start, end).to = new Vector3(0, 0, angle);
    }

    public static void Scale(GameObject obj, float time, float x, float y, float delay = 0, Callback start = null, Callback end = null)
    {
        // The target's z is fixed at 1.
        Add(obj, TRANSITION_TYPE.SCALE, time, delay, start, end).to = new Vector3(x, y, 1);
    }

    // альфа спрайта объекта
    public static void Fade(GameObject obj, float time, float from, float to, float delay = 0, Callback start = null, Callback end = null)
    {
        Colors(obj, time, from, to, false, delay, start, end);
    }

    public static void ColorFade(GameObject obj, float time, Color from, Color to, float delay = 0, Callback start = null, Callback callback = null)
    {
        GTransition t = Add(obj, TRANSITION_TYPE.COLOR, time, delay, start, callback);
        t.color_from = from;
        t.color_to = to;
    }

    /// <summary>
    /// ShowItem runs alpha from 0 to 1 and HideItem from 1 to 0. Both have no delay or start
    /// callback and take children by default, whereas Fade passes children as false.
    /// </summary>
    public static void ShowItem(GameObject obj, float time, Callback callback = null, bool children = true)
    {
        Colors(obj, time, 0, 1, children, 0, null, callback);
    }

    public static void HideItem(GameObject obj, float time, Callback callback = null, bool children = true)
    {
        Colors(obj, time, 1, 0, children, 0, null, callback);
    }

    static void Colors(GameObject obj, float time, float from, float to, bool children, float delay, Callback start, Callback end)
    {
        GTransition t = Add(obj, TRANSITION_TYPE.COLOR, time, delay, start, end);
        // RGB stays zero and the values sit in alpha, with alpha_only set alongside.
        t.color_from = new Color(0, 0, 0, from);
        t.color_to = new Color(0, 0, 0, to);
        t.alpha_only = true;
        t.children = children;
    }

    public static void PauseTransition(GameObject obj, bool pause)
    {
        GTransitions.Pause(obj, pause);
    }

    public static void CompleteTransition(GameObject obj)
    {
        GTransitions.Complete(obj);
    }
}
