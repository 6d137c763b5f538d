/*
 * Keeps a box at a screen edge that slides 4 units in or out over one second, hides the monkey's
 * partner state via Reset when it leaves, and plays its hit animation when the monkey touches it.
 */
using UnityEngine;

public class SurpriseBox : MonoBehaviour
{
	public static SurpriseBox Instance;

	public GameObject box;
	public Animator anim;
	private bool left_side = false;

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		anim.SetBool("Hit", false);
		box.SetActive(false);
		left_side = false;
	}

	public void SetPosition(float pos_y)
	{
		const float pos_z = 0;
		float pos_x = left_side ? GetScreen.left : GetScreen.right;
		box.transform.position = new Vector3(pos_x, pos_y, pos_z);
	}

	public void SetSide(bool left)
	{
		left_side = left;
		Vector3 scale = box.transform.localScale;
		scale.x = left_side ? -1 : 1;
		box.transform.localScale = scale;
	}

	public void EnableBox(bool enable, float delay = 0)
	{
		const float time = 1;
		const float dist = 4;

		if (enable) {
			box.SetActive(true);

			Vector3 position = box.transform.position;
			// The box is first pushed 4 units outward past the edge, and the move then brings it
			// back to the edge, e.g. x 3 becomes 7, then returns to 3.
			position.x += left_side ? -dist : dist;
			box.transform.position = position;

			GEffects.Move(box, time, left_side ? dist : -dist, 0, delay);
		}
		else {
			Callback cb = delegate()
			{
				box.SetActive(false);
				Monkey.Instance.Reset();
			};
			// The box moves 4 units outward and only then is deactivated and the monkey reset.
			GEffects.Move(box, time, left_side ? -dist : dist, 0, delay, null, cb);
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		GameObject obj = coll.gameObject;
		if (obj.CompareTag("monkey")) {
			anim.SetBool("Hit", true);
		}
	}
}
