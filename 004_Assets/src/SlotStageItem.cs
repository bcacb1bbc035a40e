/*
 * One selectable option of a hill slot upgrade. It shows the option's icon from the hill's sprite
 * folder. On each real change of toggle state it notifies its owner and asks the hill to preview
 * the option in its slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotStageItem : MonoBehaviour
{
    public Toggle ToggleButton;
    public Image SlotStageImage;

    private Hill _hill;
    private string _id;
    private int _number;
    private System.Action _callBack;
    private bool _isOn;

    public void Init(string id, Hill hill, int number, System.Action callBack)
    {
        _id = id;
        _number = number;
        _hill = hill;
        _callBack = callBack;

        SpriteLoader.SetSprite(id + "_icon", SlotStageImage, "Hills/" + hill.StaticId);
    }

    public string GetId()
    {
        return _id;
    }

    public bool Selected => ToggleButton.isOn;

    public void ValueChange(bool isOn)
    {
        // Repeated events with an unchanged value are ignored. Turning the toggle off also
        // triggers the callback and the preview.
        if (_isOn == isOn)
        {
            return;
        }

        _isOn = isOn;

        _callBack?.Invoke();

        _hill.PreviewSlotOption(_number, _id);
    }
}
