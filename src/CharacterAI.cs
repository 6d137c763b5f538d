/*
 * Moves the player character sideways toward a chosen item and runs the catch and bomb-hit
 * reactions. Process either steps the character toward the stored target x or, with no target,
 * calls FindTarget, which picks the nearest item above it. SetTargetItem and CheckTarget let
 * outside code snap the character to a tapped item and recover when that item or the current
 * target goes away. EnableFolding sets the hurt flag, which stops both moving and retargeting
 * until its effect chain ends.
 */
using UnityEngine;

public class CharacterAI : MonoBehaviour
{
    public static CharacterAI Instance = null;

    public float move_speed = 6.0f;
    /// <summary>
    /// This is the x the character heads for. It is copied from the target once, when the target is
    /// chosen, so later item movement doesn't change it.
    /// </summary>
    private float target_position = 0;
    private bool has_target = false;
    private bool is_hurted = false;
    private Item target = null;
    /// <summary>
    /// The item the character was snapped to by SetTargetItem, kept apart from the item FindTarget
    /// chose.
    /// </summary>
    private Item accelerated_target = null;
    /// <summary>
    /// Catches left before the next monkey hit. It is reset to 3, 4 or 5, since the integer
    /// Random.Range excludes its upper bound.
    /// </summary>
    private int monkey_counter = 0;
    public GameObject character = null;
    public SpriteRenderer[] renders = null;
    public GameObject head_hurn = null;
    public GameObject head = null;
    public GameObject folding = null;
    public AudioClip folding_sound = null;
    public AudioClip hurt_sound = null;
    public AudioClip happy_sound = null;
    public AudioClip[] caught_sound = null;

    /* Awake. */
    void Awake()
    {
        Instance = this;
    }
    
    /* Init. */
    public void Init()
    {
        target_position = 0;
        has_target = false;
        is_hurted = false;
        head.SetActive(true);
        EnableAnimations(true);
        folding.SetActive(false);
        head_hurn.SetActive(false);
        monkey_counter = Random.Range(3, 6);
    }

    /* Play sound. */
    public void PlayHappySound()
    {
        AudioController.PlaySound(happy_sound, Vector3.zero);
    }

    /* Get hit by bomb. */
    public void EnableFolding()
    {
        // Input stays locked, the dog paused and the character frozen until the last callback of
        // the chain below undoes each of these.
        InputManager.Instance.LockListener(true);
        Vector3 position = folding.transform.position;
        // If the folding object sits past a side edge, the character's x scale is negated so it
        // faces the other way.
        if (position.x < GetScreen.left || position.x > GetScreen.right) ChangeOrientation(true);
        PlaygroundController.Instance.DogPause(true);
        is_hurted = true;
        float time = 0.1f;
        folding.SetActive(true);
        GEffects.ShowItem(folding, time);
        head_hurn.SetActive(true);
        EnableAnimations(false);
        AudioController.PlaySound(folding_sound, Vector3.zero);
        Callback FadeHeadHurn = () =>
            {
                AudioController.PlaySound(hurt_sound, Vector3.zero);

                GEffects.HideItem(head, time, () =>
                {
                    GEffects.Fade(head_hurn, time, 1.0f, 0.0f, 0.5f, () =>
                        {
                            GEffects.HideItem(folding, time, () =>
                            {
                                head_hurn.SetActive(false);
                                EnableAnimations(true);
                                is_hurted = false;
                                folding.SetActive(false);
                                PlaygroundController.Instance.DogPause(false);
                                InputManager.Instance.LockListener(false);
                                PlaygroundController.Instance.ActivateHint();
                            },true);
                            GEffects.ShowItem(head, time);
                        });
                },true);
            };
        GEffects.Fade(head_hurn, time, 0.0f, 1.0f, 0.0f, FadeHeadHurn);
    }

    public void SetSortingLayer(int layer)
    {
        foreach (SpriteRenderer render in renders)
        {
            render.sortingLayerID = layer;
        }
    }

	/* Check, that item being replaced or will be at the clicking */
	public void CheckTarget(Item item)
	{
		// If the item going away is the one snapped to, the character jumps back to the current x
		// of its regular target.
		if (accelerated_target == item)
		{
			accelerated_target = null;
			// With no current target the character stays where it is until Process finds one.
			if (target == null) return;
			Vector3 position = character.transform.position;
			target_position = target.GetPosition().x;
			position.x = target_position;
			character.transform.position = position;
		}
		else if (target == item)
		{
			// Losing the regular target forces an immediate search instead of waiting for the next
			// Process.
			has_target = false;
			FindTarget();
		}
	}

    /* Enable or disable animations. */
    public void EnableAnimations(bool enable)
    {
        Animator[] animators = character.GetComponentsInChildren<Animator>();
        foreach (Animator animator in animators)
        {
            animator.enabled = enable;
        }
    }

	/* Accelerate moving and set up the target */
	public void SetTargetItem(Item item)
	{
		// Tapping a new item pauses the playground, unpauses that item and jumps the character
		// under it. Tapping the current target only moves the character.
		if (item != target)
		{
			/* I must admit this is dirty, because if we miss a cutting edge character will visually jump to the position
			 * but i'll leave it like this for now */
			PlaygroundController.Instance.Pause(true, true);
			item.Pause(false);
			accelerated_target = item;
		}
		Vector3 position = character.transform.position;
		target_position = item.GetPosition().x;
		position.x = target_position;
		character.transform.position = position;		
	}

    /* Pause / unpause. */
    public void Pause(bool _pause)
	{
        EnableAnimations(!_pause);
	}

    /* Change orientation if direction is wrong. */
    public void ChangeOrientation(bool revert = false)
    {
        Vector3 scale = character.transform.localScale;
        if (revert)
        {
            scale.x = -scale.x;
        }
        else
        {
            // Faces the target by setting the x scale to the sign of the gap, replacing any other
            // magnitude: a target at x 2 with the character at x 5 gives -1.
            float direction = Mathf.Sign(target_position - character.transform.position.x);
            if (direction == 0) direction = 1;
            scale.x = direction;
        }
        character.transform.localScale = scale;
    }

    /* Find new target point. */
    void FindTarget()
    {
        if (is_hurted) return;
		accelerated_target = null;
        Vector2 position = character.transform.position;
        System.Collections.Generic.List<Item> items = PlaygroundController.Instance.GetItems();
        if (items.Count == 0)
        {
            target = null;
            has_target = false;
            return;
        }
        int size = items.Count;
        Item closest_item = null;
        float distance = float.PositiveInfinity;
        for (int i = 0; i < size; i++)
        {
            Item item = items[i];
            if (item.IsCaught() || item.IsThrown()) continue;
            Vector2 item_position = item.GetPosition();
            // Only vertical distance counts, squared so no root is needed. With the character at y
            // 0, items at y 2 and y 5 score 4 and 25, so the y 2 item wins. Items at or below the
            // character are skipped, as are caught or thrown ones.
            float _distance = (position.y - item_position.y) * (position.y - item_position.y);
            if (item_position.y > position.y && _distance < distance)
            {
                distance = _distance;
                closest_item = item;
            }
        }
        // If the distance is still infinity, no item qualified, so the character stays idle and
        // Process searches again next frame.
        if (distance != float.PositiveInfinity)
        {
            target = closest_item;
            has_target = true;
            target_position = target.GetPosition().x;
        }
        else
        {
            target = null;
            has_target = false;
            return;
        }
        ChangeOrientation();
    }

    /* Catch the item. */
    public void CatchItem(Item item)
	{
		AudioController.PlaySound(LanguageAudio.Instance.GetSoundByName(item.GetSprite().name), Vector3.zero);
		ItemsController.Instance.RemoveCaughtItem(item.GetSprite());
        TargetItem target_item = ItemsController.Instance.GetTargetItem(item.GetSprite());
        target_item.LighItem();
		item.RemoveSelf(false);
        // The final catch pauses the monkey and hits it, then opens the second screen and then the
        // winner screen.
        if (ItemsController.Instance.IsEndGame())
        {
            PlaygroundController.Instance.MonkeyPause(true);
            Monkey.Instance.HitMonkey(0.0f, () =>
            {
                PlaygroundController.Instance.EnableSecondScreen(true, () =>
                {
                    PlaygroundController.Instance.EnableWinnerScreen(true);
                });
            });
        }
        else
        {
            // With the counter at 3, for example, the third non-final catch hits the monkey and
            // draws a new count.
            monkey_counter--;
            if (monkey_counter <= 0)
            {
                Monkey.Instance.HitMonkey(0.0f, () =>
                {
                });
                monkey_counter = Random.Range(3, 6);
            }
        }
	}

    public void PlayCaughtSound()
    {
        AudioController.PlaySound(caught_sound[Random.Range(0, caught_sound.Length)], Vector3.zero);
    }

    /* Process stuff. */
    public void Process()
    {
		if (!is_hurted)
		{
			if (has_target)
			{
			    Vector3 position = character.transform.position;
				// MoveTowards stops exactly at the target x. At the default speed of 6 and a 0.02
				// s frame, the step is 0.12 units.
				position.x = Mathf.MoveTowards(position.x, target_position, move_speed * Time.deltaTime);
				character.transform.position = position;
			}
			else
			{
			    FindTarget();
			}
		}
    }
}
