using UnityEngine;

/// <summary>
/// Base of every layout controller. GameManager shows and hides self and calls Init, Release and
/// Process through the layout's SceneReference.
/// </summary>
public class BaseController : MonoBehaviour
{
    // корневой объект лайоута
    public GameObject self;

    public virtual void Init()
    {
    }

    public virtual void Release()
    {
    }

    public virtual void Process()
    {
    }
}
