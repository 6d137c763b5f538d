/*
 * Sets up the main menu: Init starts the menu music, initialises SettingsController and gives the
 * play button its sprites for the current language.
 */
using UnityEngine;

public class MenuController : BaseController {
   public static MenuController Instance;

   [System.Serializable]
   public struct LangSprites {
      public Languages.Language lang;
      public Sprite[] sprites;
   }

   public LangSprites[]		lang_sprites;

   public ButtonController play_btn;
   public GameObject		settings_btn;
   public GameObject		tutorial_btn;

   public AudioSource		player;
   public AudioClip		music;

   void Awake(){
      Instance = this;
	}

   public override void Init(){
      AudioController.PlayMusic(player, music, true);

      SettingsController.Instance.Init();
      SetupPlayButton();
   }

   /// <summary>
   /// Returns an empty array for a language without an entry, which SetupPlayButton takes as the
   /// cue to fall back to English.
   /// </summary>
   private Sprite[] GetLanguageSprites(Languages.Language lang){
      for (int i = 0; i < lang_sprites.Length; i++){
         if (lang_sprites[i].lang == lang)
            return lang_sprites[i].sprites;
      }

      return new Sprite[0];
   }

   public void SetupPlayButton(){
      Sprite[] sprites = GetLanguageSprites(Languages.Instance.GetLanguage());
      if (sprites.Length == 0)
         sprites = GetLanguageSprites(Languages.Language.English);

      // The chosen set must hold at least two sprites; they are copied into the first two slots of
      // play_btn before ButtonUp is called.
      play_btn.sprites[0] = sprites[0];
      play_btn.sprites[1] = sprites[1];

      play_btn.ButtonUp();
   }
}
