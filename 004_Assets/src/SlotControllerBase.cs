using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot base whose icon comes from the objects icon folder, keyed by object id.
/// </summary>
public abstract class SlotControllerBase : MonoBehaviour
{
    public Image IconImage;

    public virtual void Init(string id)
    {
        SpriteLoader.SetSprite(id, IconImage, "common/icons/objectsicons");
    }
}
