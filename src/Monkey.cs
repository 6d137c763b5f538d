/*
 * Moves a monkey sprite that swings in from one screen edge, either to snatch a falling item or to
 * be punched by the surprise box. HitMonkey places the monkey and the box on opposite sides, and a
 * boxing-glove trigger swaps the monkey for a hurt copy thrown sideways. SetTargetItem starts a
 * swing that CatchTargetItem may use to take its target. The swing's end callback removes a caught
 * item and flips the side. The busy flag keeps swings from overlapping.
 */
using System;
using UnityEngine;

public class Monkey : MonoBehaviour
{
	public static Monkey Instance;

	public GameObject monkey;
	/// <summary>
	/// Set at the start of each swing. After SetTargetItem it is cleared by the swing's end
	/// callback; after HitMonkey only Init or Reset clear it, Reset being called from
	/// SurpriseBox.EnableBox(false)'s callback.
	/// </summary>
	private bool busy;
	/// <summary>
	/// False means scale.x 1 and a starting tilt of 45 degrees; true mirrors both to -1 and -45.
	/// </summary>
	private bool left_side = false;
	private bool item_caught;
	private Item target_item;
	public SpriteRenderer[] renders;
	public GameObject monkey_hurted;
	public Animator monkey_hurted_anim;
	public AudioClip monkey_show;
	public AudioClip monkey_hurt;
	public AudioClip monkey_take;
	public AudioClip monkey_laught;
	/// <summary>
	/// Vertical offset from the target height to the monkey's pivot, e.g. hit_height 2 puts the
	/// monkey at y 10.
	/// </summary>
	private float height = 8;

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		busy = false;
		left_side = false;
		SetSideScale();
		gameObject.SetActive(false);
		monkey_hurted.SetActive(false);
		monkey_hurted_anim.SetBool("Idle", true);
		item_caught = false;
	}

	public void Reset()
	{
		busy = false;
		gameObject.SetActive(false);
		monkey_hurted.SetActive(false);
		monkey_hurted_anim.SetBool("Idle", true);
	}

	public void SetSide(bool _left)
	{
		left_side = _left;
		SetSideScale();
	}

	private void SetSideScale()
	{
		Vector3 scale = gameObject.transform.localScale;
		// Only x is touched, so any y and z scale set in the scene is kept.
		scale.x = left_side ? -1 : 1;
		gameObject.transform.localScale = scale;
	}

	public void SetSortingLayer(int layer)
	{
		foreach (var render in renders) {
			render.sortingLayerID = layer;
		}
		// A caught item may already be destroyed, so only a live one is moved to the new layer.
		if (target_item != null && !target_item.IsDestroyed()) {
			target_item.render.sortingLayerID = layer;
		}
	}

	public Sprite GetTargetSprite()
	{
		return target_item.GetSprite();
	}

	public void HideTargetItem()
	{
		target_item.gameObject.SetActive(false);
	}

	public void Pause(bool _pause)
	{
		// An idle monkey has no running swing, so pausing is skipped.
		if (IsBusy()) {
			GEffects.PauseTransition(gameObject, _pause);

			var anims = gameObject.GetComponentsInChildren<Animator>();
			foreach (var anim in anims) {
				anim.enabled = !_pause;
			}
		}
	}

	public void Release()
	{

	}

	public void ChangeOrientation()
	{
		left_side = !left_side;
		SetSideScale();
	}

	public void HitMonkey(float hit_height, Callback callback)
	{
		// The callback still runs at once, so a caller waiting on it is not left hanging when a
		// swing is already in progress.
		if (IsBusy()) {
			if (callback != null) {
				callback();
			}
			return;
		}

		// Animate
		busy = true;
		item_caught = false;

		// Position
		gameObject.SetActive(true);

		Vector3 pos = gameObject.transform.position;
		// The position is computed here but only applied after the box is set up.
		pos.y = hit_height + height;

		// The box goes on the opposite edge, facing the monkey.
		SurpriseBox.Instance.SetSide(!left_side);
		SurpriseBox.Instance.SetPosition(hit_height);
		SurpriseBox.Instance.EnableBox(true, 0);

		gameObject.transform.position = pos;
		Vector3 angles = gameObject.transform.rotation.eulerAngles;
		// Starting tilt; with the -120 swing a right-side monkey goes from 45 to -75 degrees.
		angles.z = left_side ? -45 : 45;
		gameObject.transform.rotation = Quaternion.Euler(angles);

		// Sound
		AudioController.PlaySound(monkey_show);

		// Rotate
		// A 120 degree swing over 2 seconds; left-facing swings positive, right-facing negative.
		GEffects.Rotate(gameObject, 2, left_side ? 120 : -120, 0, null, callback);
	}

	public void SetTargetItem(Item item)
	{
		// Animate
		if (IsBusy()) {
			return;
		}
		busy = true;
		item_caught = false;

		// Position
		gameObject.SetActive(true);

		target_item = item;
		Vector2 pos_item = item.GetPosition();
		Vector3 vel = item.GetComponent<Rigidbody2D>().velocity;
		Vector3 pos = gameObject.transform.position;

		// Calculate time to fly
		float dist = Mathf.Abs((left_side ? GetScreen.left : GetScreen.right) - pos_item.x);
		// Scales the fall speed by the gap, e.g. dist 4 and velocity y -5 give 4, so an item at y
		// 0 puts the monkey at 0 + 8 - 4 = 4.
		float time = Mathf.Abs(vel.y * (dist / 5));

		// Items at or below y -2 get no lead and the monkey starts a fixed height above them.
		if (pos_item.y > -2) {
			pos.y = pos_item.y + height - time;
		}
		else {
			pos.y = pos_item.y + height;
		}
		gameObject.transform.position = pos;
		Vector3 angles = gameObject.transform.rotation.eulerAngles;
		angles.z = left_side ? -45 : 45;
		gameObject.transform.rotation = Quaternion.Euler(angles);

		// Sound
		AudioController.PlaySound(monkey_show);

		// Rotate
		Callback cb = delegate()
		{
			// Flipping the side means the next swing comes from the other edge.
			busy = false;
			gameObject.SetActive(false);
			ChangeOrientation();
			// An item the swing missed keeps falling.
			if (item_caught) {
				target_item.RemoveSelf();
			}
		};
		GEffects.Rotate(gameObject, 2, left_side ? 120 : -120, 0, null, cb);
	}

	public void CatchTargetItem(Item item)
	{
		// Only the item this swing was launched at can be caught; any other trigger call is
		// ignored.
		if (item.Equals(target_item)) {
			item.CatchItem(false);
			CharacterAI.Instance.CheckTarget(item);
			item_caught = true;

			// Prerare item
			Vector3 angles = item.transform.rotation.eulerAngles;
			// Parenting makes the item ride along with the swing's rotation.
			item.transform.parent = gameObject.transform;
			item.DisableFalling();

			// Puts the item 0.3 units toward the facing side of the hand point and one unit lower
			// in z.
			Vector3 position = monkey.transform.position - new Vector3(left_side ? -0.3f : 0.3f, 0, 1);
			item.transform.position = position;

			Vector3 scale = Vector3.one;
			if (left_side) {
				scale.x = -1;
				// Mirrors the tilt to match the flipped x scale, e.g. 30 becomes 330.
				angles.z = 360 - angles.z;
			}
			item.transform.localScale = scale;
			item.transform.rotation = Quaternion.Euler(angles);

			// Sorting
			item.render.sortingOrder = 4;

			// Sound
			AudioController.PlaySound(monkey_take);
			AudioController.PlaySound(monkey_laught);

			// Activate hint
			PlaygroundController.Instance.ActivateHint();
		}
	}

	public bool IsBusy()
	{
		return busy;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		GameObject obj = coll.gameObject;
		// A glove hit retracts the box after half a second, ends the swing and replaces the monkey
		// with its hurt copy.
		if (obj.CompareTag("boxing_glove")) {
			SurpriseBox.Instance.EnableBox(false, 0.5f);
			GEffects.CompleteTransition(gameObject);

			// Sound
			AudioController.PlaySound(monkey_hurt);

			// Hit
			gameObject.SetActive(false);

			monkey_hurted.transform.localScale = new Vector3(left_side ? -1 : 1, 1, 1);
			monkey_hurted.transform.position = monkey.transform.position;
			monkey_hurted.SetActive(true);
			monkey_hurted_anim.SetBool("Idle", false);

			// The hurt copy is thrown at 10 units per second back toward the edge the monkey came
			// from.
			monkey_hurted.GetComponent<Rigidbody2D>().velocity = new Vector3(left_side ? -10 : 10, 0, 0);
		}
	}
}
