/*
 * Shows an item sprite that, when touched, spins, scales twice and plays the sound named after its
 * sprite. SetSprite must run first, since the touch reads the sprite's name.
 */
using UnityEngine;

public class HelpItem : InputBase 
{
    private Sprite sprite;
    private bool animating;

    public void SetSprite(Sprite _sprite)
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        sprite = _sprite;
        renderer.sprite = sprite;
    }

    public void EnableItem(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public override bool OnTouchDown(Vector2 point)
    {
        // Further touches are refused until the second scale step finishes and clears this flag.
        if (animating) return false;
        float time = 0.5f;
        float scale_mod = 0.6f;
        float held_scale = 0.4f;
        animating = true;
        // The spin lasts twice as long as one scale step, so it ends together with the second
        // scale.
        GEffects.Rotate(gameObject, time * 2.0f, 360, 0.0f);
        Callback resize = () =>
            {
                Callback end = () =>
                    {
                        animating = false;
                    };
                GEffects.Scale(gameObject, time, held_scale, held_scale, 0.0f, null, end);
            };
        GEffects.Scale(gameObject, time, scale_mod, scale_mod, 0.0f, null, resize);
        AudioController.PlaySound(LanguageAudio.Instance.GetSoundByName(sprite.name),Vector3.zero);
        return true;
    }
}
