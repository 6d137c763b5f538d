/*
 * Runs one play session. Init resets all flags, starts the monkey, character, items and box,
 * covers the field with the second screen at once and pauses. Process runs the balloons after a
 * win. Otherwise, while none of the pause flags is set, it runs the character AI and spawns an
 * item whenever a random countdown runs out. Pause, MonkeyPause and DogPause each own one flag and
 * IsPaused combines them. Items register through AddItem and RemoveItem, and swipe hints are
 * attached to them while hints are on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaygroundController : BaseController
{
	public static PlaygroundController Instance;

	[HideInInspector]
	public int defaultLayer;
	private float[] cells;
	private bool[] free_cells;
	private List<Item> items;
	/// <summary>
	/// Seconds left until the next spawn; Process counts it down and each spawn redraws it between
	/// min_item_time and max_item_time.
	/// </summary>
	private float item_time;
	public float min_item_time = 1;
	public float max_item_time = 3;

	private bool pause;
	private bool monkey_pause = false;
	private bool dog_pause = false;
	/// <summary>
	/// While set, Pause calls that pass the same flag touch only the accelerated items.
	/// </summary>
	private bool accelerated_pause = false;
	[HideInInspector]
	public int secondScreenLayer = 1;
	/// <summary>
	/// Y of the second screen when it is slid away; y 0 means it covers the field.
	/// </summary>
	private float screen_height = 10.24f;
	/// <summary>
	/// Starts true and stays true through the immediate placement in Init, so it clears only when
	/// an animated slide finishes.
	/// </summary>
	private bool screen_animating = true;
	private bool interface_animating = false;
	private bool game_over = false;
	private bool help_enabled = false;
	/// <summary>
	/// Starts true at each Init; DisactivateHint turns it off and stores 0 under "hint".
	/// </summary>
	private bool swype_hint = true;

	public GameObject second_screen;
	public GameObject[] backgrounds;
	public GameObject pause_interface;
	public GameObject back_hint_btn;
	public GameObject gameplay_interface;
	public GameObject winner_screen;
	public GameObject winner_interface;
	public GameObject touch_locker;
	public GameObject facebook_btn;
	public GameObject hint_left_right_prefab;
	public GameObject hint_down_prefab;
	public AudioSource music_player;
	public AudioClip music;
	public AudioClip[] move_down;
	public AudioClip[] move_up;
	public AudioClip winner_sound;

	void Awake()
	{
		Instance = this;
	}

	public override void Init()
	{
		items = new List<Item>();
		item_time = UnityEngine.Random.Range(min_item_time, max_item_time);

		pause = false;
		monkey_pause = false;
		dog_pause = false;
		accelerated_pause = false;
		screen_animating = true;
		interface_animating = false;
		game_over = false;
		help_enabled = false;
		swype_hint = true;

		winner_screen.SetActive(false);
		winner_interface.SetActive(false);
		back_hint_btn.SetActive(false);

		touch_locker.SetActive(false);
		RandomBackground();
		Monkey.Instance.Init();
		CharacterAI.Instance.Init();
		ItemsController.Instance.Init();
		SurpriseBox.Instance.Init();

		// The sorting layers are set only after Monkey and CharacterAI have run their own Init.
		Monkey.Instance.SetSortingLayer(defaultLayer);
		CharacterAI.Instance.SetSortingLayer(defaultLayer);

		EnableGameplayInterface(false);
		EnablePauseInterface(false);
		EnableSecondScreen(true, null, true);

		// accelerated_pause was just reset, so this takes the full branch and pauses items, AI and
		// monkey and turns on the touch locker.
		Pause(true);

		ManagerGoogle.Instance.LoadInterstitialAd();

		facebook_btn.SetActive(true);
	}

	private void RandomBackground()
	{
		int count = backgrounds.Length;
		// The integer Range excludes its upper bound, so exactly one background in 0..count-1
		// stays active; with no backgrounds the loop does nothing.
		int random = UnityEngine.Random.Range(0, count);

		for (int i = 0; i < count; ++i) {
			backgrounds[i].SetActive(i == random);
		}
	}

	public void PickItem()
	{
		// Spawns at a random x in [-2, 2], one unit above the top of the screen.
		ItemsController.Instance.CreateRandomItem(new Vector3(UnityEngine.Random.Range(-2f, 2f), GetScreen.top + 1, 0));
		item_time = UnityEngine.Random.Range(min_item_time, max_item_time);
	}

	public bool IsItemWithSprite(Sprite _sprite)
	{
		foreach (var item in items) {
			// Returns on the first live item whose sprite matches.
			if (item.GetSprite().Equals(_sprite)) {
				return true;
			}
		}
		return false;
	}

	public List<Item> GetItems()
	{
		return items;
	}

	public void ActivateHint()
	{
		// Only acts while hints are off; it turns them on and gives every current item a hint.
		if (!swype_hint) {
			swype_hint = true;
			for (int i = 0; i < items.Count; ++i) {
				AddHintToItem(items[i]);
			}
		}
	}

	public void DisactivateHint()
	{
		PlayerPrefs.SetInt("hint", 0);
		swype_hint = false;
		for (int i = 0; i < items.Count; ++i) {
			items[i].RemoveHint();
		}
	}

	public void AddHintToItem(Item item)
	{
		if (swype_hint) {
			// Items whose sprite is already caught get the down-swipe hint with right set to true;
			// others get the left-right hint with right false.
			if (ItemsController.Instance.CheckCaughtItem(item.GetSprite())) {
				item.hint_item = GameObject.Instantiate(hint_down_prefab) as GameObject;
				item.right = true;
			}
			else {
				item.hint_item = GameObject.Instantiate(hint_left_right_prefab) as GameObject;
				item.right = false;
			}
			// Parenting makes the hint follow and be destroyed with the item.
			item.hint_item.transform.parent = item.transform;
		}
	}

	public void AddItem(Item item)
	{
		items.Add(item);
		if (swype_hint) {
			AddHintToItem(item);
		}
	}

	public void RemoveItem(Item item)
	{
		items.Remove(item);
		// Lets the AI drop the item if it was its target.
		CharacterAI.Instance.CheckTarget(item);
	}

	public void EnableWinnerScreen(bool enable)
	{
		const float time = 0.5f;
		if (enable) {
			// From here on Process only updates balloons.
			game_over = true;
			winner_screen.SetActive(true);
			winner_interface.SetActive(true);

			GEffects.ShowItem(winner_interface, time);
			Balloons.Instance.Init();

			// The win sound and rating prompt wait until the winner screen has finished showing.
			GEffects.ShowItem(winner_screen, time, delegate()
			{
				AudioController.PlaySound(winner_sound);
				RateMeDialog.Instance.AskRate();
			});
		}
		else {
			GEffects.HideItem(winner_interface, time);

			GEffects.HideItem(winner_screen, time, delegate()
			{
				winner_interface.SetActive(false);
				winner_screen.SetActive(false);
			});
		}
	}

	public void EnableGameplayInterface(bool enable, Callback callback = null)
	{
		const float time = 0.2f;
		if (enable) {
			gameplay_interface.SetActive(true);
			GEffects.ShowItem(gameplay_interface, time, callback);
		}
		else {
			// The interface is deactivated after the hide animation, and only then does the
			// caller's callback run.
			GEffects.HideItem(gameplay_interface, time, delegate()
			{
				gameplay_interface.SetActive(false);
				if (callback != null) {
					callback();
				}
			});
		}
	}

	public void EnablePauseInterface(bool enable, Callback callback = null)
	{
		const float time = 0.2f;
		if (enable) {
			pause_interface.SetActive(true);
			GEffects.ShowItem(pause_interface, time, callback);
		}
		else {
			GEffects.HideItem(pause_interface, time, delegate()
			{
				pause_interface.SetActive(false);
				if (callback != null) {
					callback();
				}
			});
		}
	}

	public void EnableHelpScreen(bool enable)
	{
		// Ignored while the pause interface is still animating.
		if (interface_animating) {
			return;
		}

		const float time = 0.2f;
		if (enable) {
			help_enabled = true;
			// Passes the current accelerated flag, so in accelerated mode only accelerated items
			// are toggled.
			Pause(true, accelerated_pause);
			ItemsController.Instance.PrepareHint();

			EnableSecondScreen(enable, delegate()
			{
				back_hint_btn.SetActive(true);
				GEffects.ShowItem(back_hint_btn, time, null, false);
			});
		}
		else {
			GEffects.HideItem(back_hint_btn, time, delegate()
			{
				back_hint_btn.SetActive(false);
			}, false);

			// The hint state is reset and play unpaused only after the screen has slid away;
			// help_enabled clears last.
			EnableSecondScreen(false, delegate()
			{
				ItemsController.Instance.ResetHint();
				Pause(false, accelerated_pause);
				help_enabled = false;
			});
		}
	}

	public void EnableSecondScreen(bool enable, Callback callback = null, bool immediatly = false)
	{
		const float time = 1;
		// Immediate mode plays no sound, leaves screen_animating as it is and runs the callback
		// before the touch locker changes.
		if (immediatly) {
			Vector3 pos = second_screen.transform.position;
			pos.x = 0;
			// Covering puts it at y 0; hiding puts it screen_height above.
			pos.y = enable ? 0 : screen_height;
			second_screen.transform.position = pos;

			if(callback != null) {
				callback();
			}
			touch_locker.SetActive(enable);
		}
		else {
			AudioClip move_sound = enable ?
				move_down[UnityEngine.Random.Range(0, move_down.Length)] :
				move_up[UnityEngine.Random.Range(0, move_up.Length)];
			AudioController.PlaySound(move_sound);

			screen_animating = true;
			if (enable) {
				touch_locker.SetActive(true);
				// The gameplay interface fades out while the screen slides down over it.
				EnableGameplayInterface(false);

				Callback cb = delegate()
				{

					screen_animating = false;
					if (callback != null) {
						callback();
					}
				};

				GEffects.MoveTo(second_screen, time, 0, 0, 0, null, cb);
			}
			else {
				Callback cb = delegate()
				{
					// Gameplay interface, flag, callback and finally the touch locker, so touches
					// stay blocked until the callback has run.
					EnableGameplayInterface(true);
					screen_animating = false;
					if (callback != null) {
						callback();
					}
					touch_locker.SetActive(false);
				};

				GEffects.MoveTo(second_screen, time, 0, screen_height, 0, null, cb);
			}
		}
	}

	public void PauseItems(bool _pause)
	{
		for (int i = 0; i < items.Count; ++i) {
			items[i].Pause(_pause);
		}
	}

	public void EnablePause(bool enable)
	{
		if (interface_animating) {
			return;
		}

		// Cleared only when the gameplay interface animation completes, which blocks repeated
		// toggles meanwhile.
		interface_animating = true;

		Pause(enable, accelerated_pause);

		EnablePauseInterface(enable);

		EnableGameplayInterface(!enable, delegate()
		{
			interface_animating = false;
		});
	}

	public void Pause(bool _pause, bool _accelerated = false)
	{
		// In accelerated mode with a matching flag, only accelerated items change and pause, AI,
		// monkey and locker stay as they are. For example Pause(true, true) followed by
		// Pause(false, true) unpauses accelerated items while pause stays true. Any other call
		// records both flags and pauses or resumes everything.
		if (accelerated_pause && accelerated_pause == _accelerated) {
			for (int i = 0; i < items.Count; ++i) {
				if (items[i].IsAccelerated()) {
					items[i].Pause(_pause);
				}
			}
		}
		else {
			accelerated_pause = _accelerated;
			pause = _pause;
			PauseItems(pause);
			CharacterAI.Instance.Pause(pause);
			Monkey.Instance.Pause(pause);
			touch_locker.SetActive(_pause);
		}
	}

	public void MonkeyPause(bool _pause)
	{
		// The monkey itself is not paused here, only the items and the AI.
		monkey_pause = _pause;
		PauseItems(monkey_pause);
		CharacterAI.Instance.Pause(monkey_pause);
		touch_locker.SetActive(_pause);
	}

	public void DogPause(bool _pause)
	{
		// Pauses items and the monkey while the AI keeps running.
		dog_pause = _pause;
		PauseItems(dog_pause);
		Monkey.Instance.Pause(dog_pause);
		touch_locker.SetActive(_pause);
	}

	public bool IsAccelerated()
	{
		return accelerated_pause;
	}

	public bool IsPaused()
	{
		return (pause || monkey_pause || dog_pause);
	}

	public bool IsGamePaused()
	{
		return pause;
	}

	public bool IsMustPaused()
	{
		// True when a monkey or dog pause holds without a player pause.
		return ((monkey_pause || dog_pause) && !pause);
	}

	public bool IsScreenAnimating()
	{
		return screen_animating;
	}

	public bool IsInterfaceAnimating()
	{
		return interface_animating;
	}

	public bool IsHelpEnabled()
	{
		return help_enabled;
	}

	public override void Release()
	{
		// Asks the ad manager to show its fullscreen banner as the session ends.
		ManagerGoogle.Instance.ShowFullscreenBanner();

		// Hints are removed before each item object is destroyed, then the list is emptied.
		foreach (var item in items) {
			item.RemoveHint();
			GameObject.Destroy(item.gameObject);
		}
		items.Clear();

		// Balloons were only started by EnableWinnerScreen, so they are released only after a win.
		if (game_over) {
			Balloons.Instance.Release();
		}
	}

	public override void Process()
	{
		if (game_over) {
			Balloons.Instance.Process();
			return;
		}

		// Any of the three pause flags stops both the AI and the spawn countdown.
		if (pause || monkey_pause || dog_pause) {
			return;
		}

		CharacterAI.Instance.Process();

		// E.g. 0.01 left and a 0.016 second frame gives -0.006, so an item spawns and a new
		// countdown is drawn.
		item_time -= Time.deltaTime;
		if (item_time <= 0) {
			PickItem();
		}
	}
}
