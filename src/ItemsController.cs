/*
 * Chooses a category of sprites for a round and tracks which of them the player still has to
 * catch. Init builds two lists: curr_sprites, up to 12 shuffled sprites of the current type, which
 * are the wanted ones, and all_sprites, every sprite of the other types. It then shows the wanted
 * sprites on target_items and helpers and starts an opening animation. CreateRandomItem spawns
 * mostly unwanted items, slipping in a wanted one after one to three others. CheckCaughtItem and
 * RemoveCaughtItem read and shrink curr_sprites, and the round ends when that list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemsController : MonoBehaviour {
   public static ItemsController Instance;

   /// <summary>
   /// Rand sits last and means no fixed type; it is never itself picked as curr_type.
   /// </summary>
   public enum ItemType { Animals, Fruits, Colors, Music, Digits, Vegetables, Letters, Zodiac, Clothing, Rand};

   [System.Serializable]
   public struct Sprites {
	   public ItemType		type;
	  public bool			multilanguage;
      public Sprite[]		sprites;
   };

   public GameObject		item_prefab;
   public GameObject		container;

   public Sprites[]			sprites;
   
   public TargetItem[]		target_items;

   public SpriteRenderer[]	objects;
	public HelpItem[]		helpers;

   public SpriteRenderer	gameplay_icon;
   public AudioClip		lose_sound;

   private int				helpers_count;

   private List<Sprite>		curr_sprites;
   private List<Sprite>		all_sprites;

   /// <summary>
   /// using_type is the player's setting, Rand by default; curr_type is the type used for the
   /// current round and must be set before Init.
   /// </summary>
   private ItemType		curr_type,
							using_type = ItemType.Rand;

   /// <summary>
   /// item_number walks through all_sprites in a loop; items_left counts unwanted spawns left
   /// before the next wanted one.
   /// </summary>
   private int 			item_number;
   private int				items_left;

   void Awake(){
      Instance = this;
   }

	public void GenerateItemsType(){
		if (using_type == ItemType.Rand){
			do {
				// Re-rolls until the pick is a real type, since GetRandomEnum can return Rand.
				curr_type = GameManager.GetRandomEnum<ItemType>();
			} while (curr_type == ItemType.Rand);
		}
		else {
			curr_type = using_type;
		}
	}

	/// <summary>
	/// Steps to the next type and wraps after the last real type: with ten values Length - 2 is 8,
	/// so Clothing (8) is followed by Animals (0) and Rand is skipped.
	/// </summary>
	public void NextItemType(){
		System.Array values = System.Enum.GetValues(typeof(ItemsController.ItemType));
		
		int curr = (int)curr_type + 1;
		if (curr > values.Length - 2)
			curr = 0;

		curr_type = (ItemType)values.GetValue(curr);
	}

   public void Init(){
      gameplay_icon.sprite = SettingsController.Instance.GetItemsSprite(curr_type);

	   helpers_count	= helpers.Length;

      curr_sprites	= new List<Sprite>();
      all_sprites		= new List<Sprite>();

      //current sprites
      for (int i = 0; i < sprites.Length; i++){
         Sprites cs = sprites[i];
         if (cs.type != curr_type){
            for (int j = 0; j < cs.sprites.Length; j++)
               all_sprites.Add(cs.sprites[j]);
         }
         else {
            //current
            List<Sprite> curr = new List<Sprite>();
            for (int j = 0; j < cs.sprites.Length; j++)
               curr.Add(cs.sprites[j]);

            curr = Shuffle(curr);

            // Keeps at most 12 wanted sprites, picked at random by the shuffle; a group of 20
            // keeps 12 and a group of 7 keeps all 7.
            int count = curr.Count > 12 ? 12 : curr.Count;
            for (int j = 0; j < count; j++)
               curr_sprites.Add(curr[j]);
         }
      }

      all_sprites = Shuffle(all_sprites);

      item_number	= 0;
      items_left	= Random.Range(1, 4);

      int targets_count	= curr_sprites.Count;
      for (int i = 0; i < target_items.Length; i++){
         target_items[i].Init();
         // Target slots beyond the wanted count are hidden. The SetSprite loop below indexes
         // target_items by wanted count, so there must be at least as many slots as wanted
         // sprites.
         target_items[i].EnableItem(i < targets_count);
      }

      for (int i = 0; i < targets_count; i++)
         target_items[i].SetSprite(curr_sprites[i]);

      SetupHelpers();
      StartCoroutine(LoseObjects());
   }

	/// <summary>
	/// Shows one helper per remaining wanted sprite, up to the number of helpers, and hides the
	/// rest. It runs again whenever a sprite is caught, so helpers shift as the list shrinks.
	/// </summary>
	public void SetupHelpers(){
      int count = Mathf.Min(helpers_count, curr_sprites.Count);
      for (int i = 0; i < helpers_count; i++){
			if (i >= count)
				helpers[i].EnableItem(false);
			else {
				helpers[i].EnableItem(true);
				helpers[i].SetSprite(curr_sprites[i]);
			}
		}
	}

   public void SetItemsType(ItemType type){
      using_type = type;
      // Stores the chosen type under ItemType in PlayerPrefs.
      PlayerPrefs.SetInt("ItemType", (int)using_type);
   }

	public void PreloadSounds(){
		for (int i = 0; i < sprites.Length; i++){
			Sprites cs = sprites[i];
			// Each sprite's sound is loaded by the sprite's name, with its type name as the key.
			string key = cs.type.ToString();
			for (int j = 0; j < cs.sprites.Length; j++){
				string name	= cs.sprites[j].name;
				LanguageAudio.Instance.LoadSoundByName(name, cs.multilanguage, key);
			}
		}
	}

	public void PreloadMultilanguageSounds(){
      // Language-specific sounds are released first, then only the multilanguage groups are loaded
      // again.
      LanguageAudio.Instance.ReleaseLanguageSounds();

		for (int i = 0; i < sprites.Length; i++){
			Sprites cs = sprites[i];
			if (cs.multilanguage){
            string key = cs.type.ToString();
            for (int j = 0; j < cs.sprites.Length; j++){
               string name = cs.sprites[j].name;
               LanguageAudio.Instance.LoadSoundByName(name, cs.multilanguage, key);
            }
			}
		}
	}

   public void PrepareHint(){
      for (int i = 0; i < target_items.Length; i++)
         target_items[i].Init();

      // Started by name so ResetHint can stop it with StopCoroutine("Hint").
      StartCoroutine("Hint");
   }

   /// <summary>
   /// Matches targets by sprite rather than by index, because caught sprites have left curr_sprites
   /// and indexes no longer line up; only still-wanted targets flash, then all of them go dark.
   /// </summary>
   public IEnumerator Hint(){
      yield return new WaitForSeconds(3);

      for (int i = 0; i < curr_sprites.Count; i++){
         for (int j = 0; j < target_items.Length; j++){
            if (curr_sprites[i].Equals(target_items[j].GetSprite())){
               target_items[j].LostObject();
					AudioController.PlaySound(lose_sound);
               yield return new WaitForSeconds(0.1f);
            }
         }
      }
      yield return new WaitForSeconds(2);

      for (int i = 0; i < curr_sprites.Count; i++){
         for (int j = 0; j < target_items.Length; j++){
            if (curr_sprites[i].Equals(target_items[j].GetSprite())){
               target_items[j].ResetObject();
               target_items[j].DarkItem();
            }
         }
      }
   }

   public void ResetHint(){
      StopCoroutine("Hint");

      for (int i = 0; i < curr_sprites.Count; i++){
         for (int j = 0; j < target_items.Length; j++){
            if (curr_sprites[i].Equals(target_items[j].GetSprite())){
               target_items[j].ResetObject();
               target_items[j].DarkItem();
            }
         }
      }
   }

   /// <summary>
   /// Opening sequence. After 2 s, each wanted target plays LostObject with a sound, 0.1 s apart.
   /// After 2 more seconds they are reset and darkened, then the second screen is hidden and play
   /// resumes.
   /// </summary>
   IEnumerator LoseObjects(){
      yield return new WaitForSeconds(2);

      for (int i = 0; i < curr_sprites.Count; i++){
         target_items[i].LostObject();
			AudioController.PlaySound(lose_sound);
         yield return new WaitForSeconds(0.1f);
      }
      yield return new WaitForSeconds(2);

      for (int i = 0; i < curr_sprites.Count; i++){
         target_items[i].ResetObject();
         target_items[i].DarkItem();
      }

      PlaygroundController.Instance.EnableSecondScreen(false, () => {
         PlaygroundController.Instance.Pause(false);
      });
   }

   /// <summary>
   /// In-place Fisher-Yates shuffle that returns the same list: for i from Count down to 1 it swaps
   /// element i-1 with a random index in [0, i).
   /// </summary>
   public List<Sprite> Shuffle(List<Sprite> list){
      for (int i = list.Count; i > 0; i--){
         int j          = Random.Range(0, i);
         Sprite temp    = list[i - 1];
         list[i - 1]    = list[j];
         list[j]        = temp;
      }
      return list;
   }

   public void CreateRandomItem(Vector3 position){
      GameObject o   = Instantiate(item_prefab) as GameObject;
      Item item      = o.GetComponent<Item>();

      int rand       = Random.Range(0, curr_sprites.Count);

      // A wanted sprite is spawned only when the countdown has run out and that sprite is not
      // already in play. For example, with items_left = 0 and the chosen sprite on screen, an
      // unwanted one spawns and items_left becomes -1, so the check repeats on the next spawn.
      if (items_left <= 0 && !PlaygroundController.Instance.IsItemWithSprite(curr_sprites[rand])){
         item.SetSprite(curr_sprites[rand]);
         items_left  = Random.Range(1, 4);
      }
      else {
         item.SetSprite(all_sprites[item_number++]);
         if (item_number >= all_sprites.Count)
            item_number = 0;

         items_left--;
      }

      // Spawns 0.8 above the top edge at the caller's x, keeping the prefab's z.
      position.y                    = GetScreen.top + 0.8f;
      position.z                    = o.transform.position.z;

      o.transform.position          = position;
      o.rigidbody2D.angularVelocity = Random.Range(-90f, 90f);
      o.transform.parent            = container.transform;

      PlaygroundController.Instance.AddItem(item);
   }

   public bool CheckCaughtItem(Sprite _sprite){
      for (int i = 0; i < curr_sprites.Count; i++){
         Sprite s = curr_sprites[i];
         if (s.Equals(_sprite))
            return true;
      }
      return false;
   }

   public void RemoveCaughtItem(Sprite _sprite){
      for (int i = 0; i < curr_sprites.Count; i++){
         Sprite s = curr_sprites[i];
         if (s.Equals(_sprite)){
            // Only the first match is removed, and helpers are refreshed to the shorter list.
            curr_sprites.RemoveAt(i);
				SetupHelpers();
            break;
         }
      }
   }

   public bool IsEndGame(){
      return curr_sprites.Count == 0;
   }

   public void ShowCaughtItem(Sprite _sprite){
      for (int i = 0; i < target_items.Length; i++){
         Sprite s = target_items[i].GetSprite();
         if (s.Equals(_sprite)){
            Callback callback = () => {
               PlaygroundController.Instance.EnableSecondScreen(false);
            };

            GEffects.ColorFade(target_items[i].gameObject, 0.5f, Color.black, Color.white, callback:callback);
            break;
         }
      }
   }

   public Vector2 GetCaughtItemPosition(Sprite _sprite){
      for (int i = 0; i < target_items.Length; i++){
         Sprite s = target_items[i].GetSprite();
         if (s.Equals(_sprite))
            return target_items[i].transform.position;
      }

      // Vector2.one is returned when no target shows the sprite.
      return Vector2.one;
   }

   public TargetItem GetTargetItem(Sprite _sprite){
      for (int i = 0; i < target_items.Length; i++){
         Sprite s = target_items[i].GetSprite();
         if (s.Equals(_sprite))
            return target_items[i];
      }

      return null;
   }
}
