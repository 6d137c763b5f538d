/*
 * Drives one tutorial item that the player learns to tap, swipe sideways or swipe down. Touch
 * input sets the flags touch, swype and clicked. A qualifying gesture then does one of three
 * things: it calls Accelerate so the item falls, starts ThrowItem, or asks HowToPlayController to
 * send the monkey. Trigger hits with the monkey or basket, and the end of a throw, hand control
 * back to HowToPlayController. Init must run before the item is reused, because it clears clicked,
 * and clicked otherwise blocks every later OnTouchDown.
 */
using UnityEngine;
using System.Collections;

public class HowToPlayItem : InputBase {
   /// <summary>
   /// Minimum finger travel in world units for a swipe: at least 1 downward when down is set, more
   /// than 1 sideways otherwise.
   /// </summary>
   private Vector2		max_dist 		= new Vector2(1, 1);
   private Vector2		acceleration	= new Vector2(0, -10);

   private bool 		touch			= false;
   private float 		touch_time;
   private Vector2		dist;
   private Vector2		touch_point;
   private bool			swype;
   private bool			clicked			= false;

    public GameObject	hint;
    public bool			down			= false;

	public AudioClip	swype_sound;

	/// <summary>
	/// Resets physics and pose so the item hangs still at the controller's origin with gravity off;
	/// Accelerate turns gravity back on.
	/// </summary>
	public void Init(){
      clicked = false;

      rigidbody2D.velocity		= Vector2.zero;
      rigidbody2D.gravityScale	= 0;
      rigidbody2D.Sleep();

      transform.parent			= HowToPlayController.Instance.self.transform;
      transform.rotation		= Quaternion.Euler(Vector3.zero);
      transform.position		= Vector3.zero;
      transform.localScale		= Vector3.one; 
   }

   public void EnableItem(bool enable, bool immediatly = false){
      if (immediatly)
         gameObject.SetActive(enable);
      else {
         float time = 0.5f;
         if (enable){
            gameObject.SetActive(enable);
            GEffects.ShowItem(gameObject, time, null, true);
         }
         else
            GEffects.HideItem(gameObject, time, ()=>{ gameObject.SetActive(enable); }, true);
      }
   }

   public IEnumerator ThrowItem(int direction){
      rigidbody2D.velocity			= new Vector2(direction * 10, 0);
      rigidbody2D.angularVelocity	= Random.Range(-100f, 100f);
      // After one second the thrown item is away. Before the game, this ends the tutorial: the
      // item is reset and hidden, the Playground scene is loaded and 0 is stored under training.
      // Otherwise the dog step is enabled.
      yield return new WaitForSeconds(1);

      if (HowToPlayController.Instance.IsBeforeGame()){
         Init();
         EnableItem(false, true);
         GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
         PlayerPrefs.SetInt("training", 0);
      }
      else
         HowToPlayController.Instance.EnableItemForDog(true);
   }

   public void EnableHint(bool enable){
      hint.SetActive(enable);
   }

   public void Accelerate(){
      rigidbody2D.gravityScale	= 0.6f;
      rigidbody2D.WakeUp();
      rigidbody2D.velocity = acceleration;
   }

   void OnTriggerEnter2D(Collider2D coll){
      if (coll.gameObject.CompareTag("monkey"))
         HowToPlayController.Instance.MonkeyCatchItem(this);
      else if (coll.gameObject.CompareTag("basket")){
         EnableItem(false, true);
         Init();
         HowToPlayController.Instance.EnableItemForMonkey(true);
      }
   }

    public override bool OnTouchDown (Vector2 point){
       if (!clicked){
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
      // A gesture counts only within 0.2 s of touch-down and only once per touch. For example,
      // touch at t=1.0 and a move at t=1.15 with dist.y = -1.2 accelerates when down is set, while
      // the same move at t=1.25 is ignored.
      if (touch && !swype  && (Time.time - touch_time) <= 0.2f){
          dist = point - touch_point;
          if (down){
            if (dist.y < 0 && Mathf.Abs(dist.y) >= max_dist.y) {
               swype	= true;
               Accelerate();
               clicked	= true;
               EnableHint(false);

					AudioController.PlaySound(swype_sound);
               return true;
            }
         }
         else {
            if (Mathf.Abs(dist.x) > max_dist.x) {
               StartCoroutine(ThrowItem((int)Mathf.Sign(dist.x)));
               swype      = true;
               clicked    = true;
               EnableHint(false);
               return true;
            }
         }
      }
      return true;
   }

    public override bool OnTouchUp (Vector2 point){
      if (touch){
         focus = false;
         InputManager.Instance.RemoveFocus(this);

         touch = false;
         if (swype)
            swype = false;
         else {
            // A release with no swipe within 0.1 s is a tap, and a tap sets the monkey's target
            // only when the item is not in down mode.
            if (!down && (Time.time - touch_time) <= 0.1f){
               HowToPlayController.Instance.MonkeySetTarget(this);
               clicked = true;
               EnableHint(false);
            }
         }
      }
      return true;
   }
}
