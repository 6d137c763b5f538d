/*
 * Touching it plays one randomly chosen clip from the barking array.
 */
using UnityEngine;

public class Dog : InputBase
{
    public AudioClip[] barking;


    public override bool OnTouchDown(Vector2 point)
    {
        AudioController.PlaySound(barking[Random.Range(0, barking.Length)], Vector3.zero);
        return true;
    }
}
