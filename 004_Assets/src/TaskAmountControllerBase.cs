/*
 * Base task row: Init copies the sprite of the Image on the object returned by the target data's
 * getTargetIcon(null).
 */
using Math3Bridge;
using Math3Bridge.DataManagers;
using UnityEngine;
using UnityEngine.UI;

public abstract class TaskAmountControllerBase : MonoBehaviour
{
    public Image IconImage;

    public virtual void Init(TargetItemData data)
    {
        IconImage.sprite = data.getTargetIcon(null).GetComponent<Image>().sprite;
    }
}
