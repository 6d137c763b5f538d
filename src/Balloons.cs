/*
 * Spawns a fixed set of balloon sprites below the screen and drifts them upward with a sideways
 * sway. Init sizes the per-balloon arrays, reads the screen edges and calls Create. Process then
 * moves every balloon each frame while the flying flag is set, and Release destroys the balloons
 * and drops the arrays. The flag keeps Process from touching the arrays before Init or after
 * Release.
 */
using UnityEngine;

public class Balloons : MonoBehaviour
{
    public static Balloons Instance = null;
    public GameObject balloon_prefab = null;
    public Sprite[] sprites = null;
    /// <summary>
    /// These four arrays are parallel, indexed by balloon number and all sized to count.
    /// </summary>
    private GameObject[] balloons = null;
    private float[] speed = null;
    private float[] phases = null;
    private float[] shifts = null;
    private bool flying = false;
    private int count = 7;
    private float left_screen = 0.0f;
    private float right_screen = 0.0f;
    private float bottom_screen = 0.0f;

    /* Create an instance. */
    void Awake()
    {
        Instance = this;
    }

    /* Init stuff. */
    public void Init()
    {
        balloons = new GameObject[count];
        speed = new float[count];
        phases = new float[count];
        shifts = new float[count];
        flying = false;
        left_screen = GetScreen.left;
        right_screen = GetScreen.right;
        bottom_screen = GetScreen.bottom;
        Create();
    }

    /* Release stuff. */
    public void Release()
    {
        flying = false;
        foreach (GameObject balloon in balloons)
        {
            Destroy(balloon);
        }
        balloons = null;
        speed = null;
        phases = null;
        shifts = null;
    }

    /* Create. */
    public void Create()
    {
        for (int i = 0; i < count; i++)
        {
            GameObject balloon = Instantiate(balloon_prefab) as GameObject;
            // X stays one unit in from each side edge, and y starts below the bottom edge so each
            // balloon rises into view.
            balloon.transform.position = new Vector2(Random.Range(left_screen + 1.0f, right_screen - 1.0f),
                Random.Range(bottom_screen - 1.0f, bottom_screen - 3.0f));
            SpriteRenderer balloon_renderer = balloon.GetComponent<SpriteRenderer>();
            balloon_renderer.sprite = sprites[Random.Range(0, sprites.Length)];

            balloons[i] = balloon;
            speed[i] = Random.Range(1.5f, 3.0f);
            phases[i] = Random.Range(0.01f, 0.02f);
            shifts[i] = Random.Range(0.0f, 5.0f);
        }
        flying = true;
    }

    public void Process()
    {
        if (flying)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject balloon = balloons[i];
                Vector3 position = balloon.transform.position;
                // The sideways step per frame is the sine times the phase value, so with a phase
                // of 0.02 a balloon moves at most 0.02 units a frame. The shift staggers the
                // balloons so they don't sway together.
                position.x += Mathf.Sin(Time.time + shifts[i]) * phases[i];
                position.y += speed[i] * Time.deltaTime;
                balloon.transform.position = position;
            }
        }
    }
}
