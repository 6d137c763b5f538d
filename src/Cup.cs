/*
 * Touching it advances to the next item type and restarts the playground.
 */
using UnityEngine;

public class Cup : InputBase
{
    public override bool OnTouchDown(Vector2 point)
    {
        ItemsController.Instance.NextItemType();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
        return true;
    }
}
