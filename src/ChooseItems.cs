/*
 * Tapping this choice sets the game's item type, updates the settings icon and closes the choice
 * panel; taps are ignored while settings animate.
 */
using UnityEngine;

public class ChooseItems : InputBase
{
    public ItemsController.ItemType type;
    public AudioClip click;

    public override bool OnTouchDown(Vector2 point)
    {
        if(!SettingsController.Instance.IsAnimating())
        {
            AudioController.PlaySound(click, Vector3.zero);
            ItemsController.Instance.SetItemsType(type);
            SettingsController.Instance.SetItemsIcon(type);
            SettingsController.Instance.EnableChoosen(false);
        }
        return true;
    }
}
