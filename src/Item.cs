/*
 * Controls a falling game item: touch gestures decide whether it drops faster, is thrown off
 * sideways or is handed to the monkey, and triggers decide whether it is caught, rejected or lost.
 * Whether a sprite is wanted comes from ItemsController.CheckCaughtItem, so the same gesture ends
 * differently for wanted and unwanted sprites. The flags clicked, caught, thrown and destroyed
 * only go from false to true, so each item reacts to one gesture and is removed once. Pause stores
 * and restores velocity so the playground can freeze items.
 */
using UnityEngine;
using System.Collections;

public class Item : InputBase {
   /// <summary>
   /// Swipe threshold in world units: a downward move of at least 0.5 or a sideways move of more
   /// than 0.5.
   /// </summary>
   private Vector2		max_dist 		= new Vector2(0.5f, 0.5f);
   /// <summary>
   /// Added once to the current velocity by Accelerate, so an item falling at (0,-2) continues at
   /// (0,-12).
   /// </summary>
   private Vector2		acceleration	= new Vector2(0, -10);

   private bool 		touch			= false;
   private float 		touch_time;
   private Vector2		dist;
   private Vector2		touch_point;
   private bool			swype;
   private bool			accelerated		= false;
   private bool			clicked			= false;

   private bool			caught			= false;
   private bool 			destroyed 		= false;
   private bool			thrown			= false;

   /// <summary>
   /// Velocity and angular velocity saved by Pause(true) and restored by Pause(false).
   /// </summary>
   private Vector2		velocity;
   private float			angular;

   private Sprite			sprite;
   public SpriteRenderer 	render;

	public AudioClip		accelerate_sound;
	public AudioClip		explosion_sound;

	public GameObject		explosion_prefab;
	public GameObject		explosion;

	public GameObject		hint_item;

   private bool			paused;
   public bool 			right 		= false;

   public void SetSprite(Sprite _sprite){
      sprite			= _sprite;
      render.sprite	= sprite;
   }

   public Sprite GetSprite(){
      return sprite;
   }

   public bool IsAccelerated(){
      return accelerated;
   }

   /// <summary>
   /// The destroyed guard makes repeated calls harmless, for example when the ground trigger and
   /// the end of ThrowItem both arrive here. With explode, the item fades over 0.6 s beside an
   /// explosion drawn one sorting order above it, and cleanup waits for the fade. Without it,
   /// removal happens at once.
   /// </summary>
   public void RemoveSelf(bool explode = false){
      if (!destroyed){
         destroyed = true;
         InputManager.Instance.RemoveFocus(this);

         if (explode){
            explosion = Instantiate(explosion_prefab) as GameObject;
            explosion.transform.position					= gameObject.transform.position;
            explosion.GetComponent<SpriteRenderer>().sortingOrder	= render.sortingOrder + 1;

				AudioController.PlaySound(explosion_sound);

            GEffects.HideItem(gameObject, 0.6f, () => {
               PlaygroundController.Instance.RemoveItem(this);

               PlaygroundController.Instance.ActivateHint();
               Destroy(gameObject);
					Destroy(explosion);

               RemoveHint();
               
               // A game paused while an accelerated item was in flight is resumed once that item
               // is gone.
               if (accelerated && PlaygroundController.Instance.IsPaused())
                  PlaygroundController.Instance.Pause(false);
            }, false);
         }
         else {
            // Here the pause is lifted only while wanted sprites remain; once that list is empty
            // the game stays paused.
            if (!ItemsController.Instance.IsEndGame() && accelerated && PlaygroundController.Instance.IsPaused())
               PlaygroundController.Instance.Pause(false);

            PlaygroundController.Instance.RemoveItem(this);

            Destroy(gameObject);
            RemoveHint();
         }
      }
   }

   public void RemoveHint(){
      if (hint_item != null){
         Destroy(hint_item);
         hint_item = null;
      }
   }

   public bool IsCaught(){
      return caught;
   }

   public bool IsThrown(){
      return thrown;
   }

   /// <summary>
   /// Marks the item caught so its triggers and touches are ignored; destroy=false sets the flag
   /// without handing the item to CharacterAI.
   /// </summary>
   public void CatchItem(bool destroy = true){
      caught = true;

      if (destroy){
			CharacterAI.Instance.CatchItem(this);
         CharacterAI.Instance.PlayCaughtSound();
		}
   }

   /// <summary>
   /// Sends the item sideways at 10 units/s in the sign of direction, tells CharacterAI.CheckTarget
   /// right away, and removes the item after one second.
   /// </summary>
   public IEnumerator ThrowItem(int direction){
      thrown						= true;
      rigidbody2D.velocity			= new Vector2(direction * 10, 0);

      CharacterAI.Instance.CheckTarget(this);

      yield return new WaitForSeconds(1);

      RemoveSelf();
   }

	public bool IsDestroyed(){
      return destroyed;
   }

   public Vector2 GetPosition(){
      return transform.position;
   }

   public void SetPosition(Vector2 position){
      Vector3 pos = transform.position;
      pos.x = position.x;
      pos.y = position.y;
      transform.position = pos;
   }

   /// <summary>
   /// Removes physics and collider so the item can be moved by script. After this, Pause does
   /// nothing because rigidbody2D is null.
   /// </summary>
   public void DisableFalling(){
      Destroy(rigidbody2D);
      Destroy(collider2D);
   }

   public void Accelerate(){
      if (!accelerated){
         accelerated = true;
         rigidbody2D.velocity += acceleration;

			AudioController.PlaySound(accelerate_sound);
      }
   }

   /// <summary>
   /// The pause != paused check means only the first Pause(true) saves velocity and only the first
   /// Pause(false) restores it, so repeated calls change nothing.
   /// </summary>
   public void Pause(bool pause){
      if (rigidbody2D != null && pause != paused){
         paused = pause;
         if (pause){
            velocity	= rigidbody2D.velocity;
            angular	= rigidbody2D.angularVelocity;
            rigidbody2D.Sleep();
         }
         else {
            rigidbody2D.WakeUp();
            rigidbody2D.velocity			= velocity;
            rigidbody2D.angularVelocity	= angular;
         }
      }
   }

   void OnTriggerEnter2D(Collider2D coll){
      if (!caught){
         if (coll.gameObject.CompareTag("ground"))
            RemoveSelf();
         else if (coll.gameObject.CompareTag("monkey")){
            Monkey.Instance.CatchTargetItem(this);
            RemoveHint();
         }
         else if (coll.gameObject.CompareTag("basket")){
            // A wanted sprite is caught normally. An unwanted one loses its physics and is marked
            // caught so no further trigger acts; it then moves for 0.3 s and explodes.
            if (ItemsController.Instance.CheckCaughtItem(sprite))
               CatchItem();
            else {
               CharacterAI.Instance.EnableFolding();

               DisableFalling();
               caught = true;

               Callback callback = () => { RemoveSelf(explode:true); };
               GEffects.Move(gameObject, 0.3f, 0, 3, 0.2f, null, callback);
            }
            RemoveHint();
         }
         else if (coll.gameObject.CompareTag("changer")){
            // Passing a changer drops the item and every renderer of its hint to sorting order 1.
            render.sortingOrder = 1;

            if (hint_item != null){
               SpriteRenderer[] renderers = hint_item.GetComponentsInChildren<SpriteRenderer>();
               foreach (SpriteRenderer s in renderers)
                  s.sortingOrder = 1;
            }
         }
      }
   }

   void OnTriggerStay2D(Collider2D coll){
      // Called each physics step while inside the monkey_steal zone, so a wanted item the player
      // has not accelerated keeps being offered to the monkey.
      if (!caught && !accelerated && coll.gameObject.CompareTag("monkey_steal") && ItemsController.Instance.CheckCaughtItem(GetSprite()))
         Monkey.Instance.SetTargetItem(this);
   }

    public override bool OnTouchDown (Vector2 point){
		if (!caught && !clicked){
         focus = true;
         InputManager.Instance.SetFocus(this);

         touch			= true;
         touch_point	= point;
         dist			= Vector2.zero;
         touch_time	= Time.time;
      }
      return true;
   }

   public override bool OnTouchMove (Vector2 point){
      // A drag that starts elsewhere and slides onto this item takes focus here if no object holds
      // it. The gesture clock starts now, but touch stays false, so a later release is not treated
      // as a tap.
      if (!touch && !focus && !InputManager.Instance.HasFocusedObjects()){
         touch_point	= point;
         touch_time	= Time.time;

         focus = true;
         InputManager.Instance.SetFocus(this);
         return true;
      }
      else {
         if (focus && !clicked){
            // Within 0.3 s, a downward swipe accelerates the item toward CharacterAI. A sideways
            // swipe gives a wanted item to the monkey, or throws it when the monkey is busy, and
            // throws an unwanted item away. For example, dist = (0.7, -0.2) is not a downward
            // swipe because 0.2 < 0.5, but it counts as a swipe to the right.
            if ((Time.time - touch_time) < 0.3f){
               dist = point - touch_point;
               if (dist.y < 0 && Mathf.Abs(dist.y) >= max_dist.y){
                  swype = true;
                  Accelerate();

                  CharacterAI.Instance.SetTargetItem(this);

                  if (ItemsController.Instance.CheckCaughtItem(GetSprite()))
                     PlaygroundController.Instance.DisactivateHint();
                  else
                     PlaygroundController.Instance.ActivateHint();

                  clicked = true;
                  RemoveHint();
                  return true;
               }
               else if (Mathf.Abs(dist.x) > max_dist.x){
                  if (ItemsController.Instance.CheckCaughtItem(GetSprite())){
                     if (!caught){
                        if (!Monkey.Instance.IsBusy()){
                           Monkey.Instance.SetSide(dist.x > 0);
                           Monkey.Instance.SetTargetItem(this);
                        }
                        else
                           StartCoroutine(ThrowItem((int)Mathf.Sign(dist.x)));

                        PlaygroundController.Instance.ActivateHint();
                     }
                  }
                  else if (!caught){
                     StartCoroutine(ThrowItem((int)Mathf.Sign(dist.x)));
						   CharacterAI.Instance.PlayHappySound();
                     PlaygroundController.Instance.DisactivateHint();
                  }

                  swype      = true;
                  clicked    = true;
                  RemoveHint();
                  return true;
               }
            }
            else if (touch && !swype && !caught){
               Accelerate();

               CharacterAI.Instance.SetTargetItem(this);

               clicked = true;
               RemoveHint();
            }
         }
      }
      return true;
   }

    public override bool OnTouchUp (Vector2 point){
      if (focus){
         focus = false;
         InputManager.Instance.RemoveFocus(this);
         InputManager.Instance.ClearFocus();

         // swype is reset here, but clicked stays set, so the item takes no further gesture.
         swype = false;
      }

      if (touch){
         touch = false;
         // A release with no gesture yet is a tap, handled like a downward swipe but without
         // changing the playground hint.
         if (!clicked && !caught){
            Accelerate();

            CharacterAI.Instance.SetTargetItem(this);

            clicked = true;
            RemoveHint();
         }
      }
      return true;
   }

   /// <summary>
   /// Runs after movement so the hint sits on the item's final position each frame. The hint is
   /// kept upright, in front at z = -1, and 0.5 lower when right is set.
   /// </summary>
   void LateUpdate(){
		if (hint_item != null){
         Vector3 position  = transform.position;

         if (right)
            position.y   -= 0.5f;

			hint_item.transform.rotation 	= Quaternion.identity;

         position.z						= -1;
         hint_item.transform.position	= position;
      }
   }
}
