/*
 * Shows one sprite twice: render_1 as a black silhouette and render_2 in white. render_2 can be
 * flung by physics and snapped back. DarkItem and LighItem show one of the two at a time.
 */
using UnityEngine;

public class TargetItem : MonoBehaviour
{
    private Sprite sprite;
	public SpriteRenderer render_1;
	public SpriteRenderer render_2;

	private Color dark = Color.black;
	private Color white = Color.white;

	public void Init()
	{
		render_1.color = dark;
		render_2.color = white;
		// Kinematic keeps render_2 still until LostObject; the gravity scale of 10 only acts after
		// that.
		render_2.rigidbody2D.gravityScale = 10;
		render_2.rigidbody2D.isKinematic = true;
		render_2.rigidbody2D.velocity = Vector2.zero;
		render_2.transform.localPosition = Vector3.zero;
		render_1.enabled = true;
		render_2.enabled = true;
	}

	public void LostObject()
	{
		// The integer Range excludes its upper bound, so x is from -7 to 6 and y from 6 to 9.
		render_2.rigidbody2D.velocity = new Vector2(Random.Range(-7, 7), Random.Range(6, 10));
		render_2.rigidbody2D.isKinematic = false;
	}

	public void ResetObject()
	{
		// Stops the physics and returns render_2 to the parent's origin.
		render_2.rigidbody2D.isKinematic = true;
		render_2.rigidbody2D.velocity = Vector2.zero;
		render_2.transform.localPosition = Vector3.zero;
	}

    public void SetSprite(Sprite _sprite)
    {
        sprite = _sprite;
		render_1.sprite = _sprite;
		render_2.sprite = _sprite;
    }

	public Sprite GetSprite()
	{
		return sprite;
	}

    public bool CheckSprite(Sprite _sprite)
    {
        return sprite.Equals(_sprite);
    }

	public void DarkItem()
	{
		render_1.enabled = true;
		render_2.enabled = false;
	}

	public void LighItem()
	{
		render_1.enabled = false;
		render_2.enabled = true;
	}

	public void EnableItem(bool enable)
	{
		gameObject.SetActive(enable);
	}

	public void FadeItem(bool enable = false, float time = 0.5f)
	{
	}
}
