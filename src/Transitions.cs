using UnityEngine;
using System.Collections.Generic;

// Callback type for animation end
public delegate void Callback();
// Enum of transitionable parameters
public enum TRANSITION_TYPE { POSITION, ROTATION, COLOR, SCALE };

/// <summary>
/// One running change of an object's parameter, from its value when the transition begins (after
/// the delay) to its target.
/// </summary>
public class GTransition
{
    public GameObject obj;
    public TRANSITION_TYPE type;
    public float time;
    public float delay;
    public float elapsed;
    public bool started;
    public bool paused;

    // цель задана смещением от начального значения
    public bool relative;
    // только альфа, цвет остается
    public bool alpha_only;
    // и все дочерние спрайты
    public bool children;

    public Vector3 from;
    public Vector3 to;
    public Color color_from;
    public Color color_to;

    public Callback start;
    public Callback end;

    SpriteRenderer[] renders;

    public void Begin()
    {
        started = true;

        switch (type)
        {
            case TRANSITION_TYPE.POSITION:
                from = obj.transform.position;
                to = relative ? from + to : new Vector3(to.x, to.y, from.z);
                break;
            case TRANSITION_TYPE.ROTATION:
                from = obj.transform.rotation.eulerAngles;
                to = from + to;
                break;
            case TRANSITION_TYPE.SCALE:
                from = obj.transform.localScale;
                to.z = from.z;
                break;
            case TRANSITION_TYPE.COLOR:
                SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
                renders = children ? obj.GetComponentsInChildren<SpriteRenderer>() :
                    (render == null ? new SpriteRenderer[0] : new SpriteRenderer[] { render });
                break;
        }

        if (start != null)
        {
            start();
        }
    }

    public void Apply(float k)
    {
        switch (type)
        {
            case TRANSITION_TYPE.POSITION:
                obj.transform.position = Vector3.Lerp(from, to, k);
                break;
            case TRANSITION_TYPE.ROTATION:
                obj.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(from.z, to.z, k));
                break;
            case TRANSITION_TYPE.SCALE:
                obj.transform.localScale = Vector3.Lerp(from, to, k);
                break;
            case TRANSITION_TYPE.COLOR:
                Color color = Color.Lerp(color_from, color_to, k);
                foreach (SpriteRenderer render in renders)
                {
                    if (alpha_only)
                    {
                        Color c = render.color;
                        c.a = color.a;
                        render.color = c;
                    }
                    else
                    {
                        render.color = color;
                    }
                }
                break;
        }
    }
}

/// <summary>
/// Runs every transition each frame on scaled time, so effects freeze while the game is in the
/// background.
/// </summary>
public static class GTransitions
{
    static List<GTransition> transitions;

    public static void Init()
    {
        transitions = new List<GTransition>();
    }

    public static void Add(GTransition transition)
    {
        transitions.Add(transition);
    }

    public static void Update()
    {
        float delta = Time.deltaTime;

        // колбэки могут добавлять и удалять переходы, поэтому идем по копии
        foreach (GTransition t in transitions.ToArray())
        {
            if (!transitions.Contains(t) || t.paused)
            {
                continue;
            }

            // объект удален
            if (t.obj == null)
            {
                transitions.Remove(t);
                continue;
            }

            t.elapsed += delta;
            if (t.elapsed < t.delay)
            {
                continue;
            }

            if (!t.started)
            {
                t.Begin();
            }

            float k = t.time > 0 ? (t.elapsed - t.delay) / t.time : 1;
            if (k >= 1)
            {
                Finish(t);
            }
            else
            {
                t.Apply(k);
            }
        }
    }

    static void Finish(GTransition t)
    {
        transitions.Remove(t);
        t.Apply(1);

        if (t.end != null)
        {
            t.end();
        }
    }

    /// <summary>
    /// Drops every transition without calling it back.
    /// </summary>
    public static void Release()
    {
        transitions.Clear();
    }

    public static void Pause(GameObject obj, bool pause)
    {
        foreach (GTransition t in transitions)
        {
            if (t.obj == obj)
            {
                t.paused = pause;
            }
        }
    }

    /// <summary>
    /// Ends the object's transitions at once at their end values and runs their callbacks.
    /// </summary>
    public static void Complete(GameObject obj)
    {
        foreach (GTransition t in transitions.ToArray())
        {
            if (t.obj == obj && transitions.Contains(t))
            {
                if (!t.started)
                {
                    t.Begin();
                }
                Finish(t);
            }
        }
    }
}
