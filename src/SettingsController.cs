/*
 * Shows two settings panels with a shared half-second fade and restores the chosen item type from
 * PlayerPrefs. The second panel shows either the language list or the item list. Serialized arrays
 * map languages and item types to icon sprites. One animating flag covers both panels.
 */
using UnityEngine;

public class SettingsController: MonoBehaviour
{
	[System.Serializable]
	public struct LanguagesSprites
	{
		public Languages.Language lang;
		public Sprite sprite;
	}

	[System.Serializable]
	public struct ItemsSprites
	{
		public ItemsController.ItemType item;
		public Sprite sprite;
	}

	public static SettingsController Instance;
	public GameObject settings_1;
	public GameObject settings_2;
	public GameObject languages;
	public GameObject items;
	public SpriteRenderer languages_icon;
	public SpriteRenderer items_icon;
	public LanguagesSprites[] languages_sprite;
	public ItemsSprites[] items_sprites;

	private bool settings_1_enabled;
	private bool settings_2_enabled;
	/// <summary>
	/// Shared by both panels; each fade sets it and clears it in its callback, so overlapping fades
	/// clear it at the first finish.
	/// </summary>
	private bool animating;

	void Awake()
	{
		Instance = this;
	}
	
	public void Init()
	{
		settings_1_enabled = false;
		settings_2_enabled = false;
		settings_1.SetActive(false);
		settings_2.SetActive(false);
		animating = false;

		SetLanguagesIcon(Languages.Instance.GetLanguage());

		// Rand is used when nothing has been stored.
		ItemsController.ItemType type_item = ItemsController.ItemType.Rand;
		if (PlayerPrefs.HasKey("ItemType")) {
			int int_item_type = PlayerPrefs.GetInt("ItemType");
			// Stored values above Rand are ignored and the setting falls back to Rand.
			if (int_item_type <= (int)ItemsController.ItemType.Rand) {
				type_item = (ItemsController.ItemType)int_item_type;
			}
		}

		ItemsController.Instance.SetItemsType(type_item);
		SetItemsIcon(type_item);
	}

	public bool IsAnimating()
	{
		return animating;
	}

	private void EnableScreen(GameObject screen, bool enable)
	{
		const float time = 0.5f;
		animating = true;

		if (enable) {
			screen.SetActive(true);
			GEffects.ShowItem(screen, time, delegate()
			{
				animating = false;
			});
		}
		else {
			GEffects.HideItem(screen, time, delegate()
			{
				// A hidden panel is deactivated only after its fade ends.
				screen.SetActive(false);
				animating = false;
			});
		}
	}

	public void EnableSettings(bool enable)
	{
		EnableScreen(settings_1, enable);
		// The flag changes at once, before the animation finishes.
		settings_1_enabled = enable;
	}

	public void EnableChoosen(bool enable)
	{
		EnableScreen(settings_2, enable);
		settings_2_enabled = enable;
	}

	public bool IsSettingEnabled()
	{
		return settings_1_enabled;
	}	
	
	public bool IsChoosenEnabled()
	{
		return settings_2_enabled;
	}

	public void EnableLanguages()
	{
		// The second panel hosts one of the two lists, and exactly one is active.
		languages.SetActive(true);
		items.SetActive(false);

		EnableChoosen(true);
	}

	public void EnableItems()
	{
		languages.SetActive(false);
		items.SetActive(true);

		EnableChoosen(true);
	}

	public Sprite GetItemsSprite(ItemsController.ItemType items)
	{
		// First match wins; returns null when no entry has that type.
		foreach (var i in items_sprites) {
			if (i.item == items) {
				return i.sprite;
			}
		}
		return null;
	}

	public void SetLanguagesIcon(Languages.Language lang)
	{
		// There is no break, so the last matching entry wins; with no match the icon is left
		// unchanged.
		foreach (var i in languages_sprite) {
			if (i.lang == lang) {
				languages_icon.sprite = i.sprite;
			}
		}
	}

	public void SetItemsIcon(ItemsController.ItemType items)
	{
		foreach (var i in items_sprites) {
			if (i.item == items) {
				items_icon.sprite = i.sprite;
			}
		}
	}
}
