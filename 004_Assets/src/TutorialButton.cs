/*
 * Implements a tutorial-aware button. It registers with TutorialController while enabled and
 * unregisters when disabled. It raises OnClick with itself only while RenderUp has marked it as
 * drawn on top, and RenderDown clears that mark.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour
{
    #region PROPERTIES

    public TutorialButtonTypes Type;

    protected bool _isRenderedOnTop;

    /// <summary>
    /// Defaults to 150 units above the button.
    /// </summary>
    public Vector3 Offset = new Vector3(0, 150 , 0);
    public Vector3 Rotation = Vector3.zero;

    #endregion
        
    #region EVENTS
    
    public event TutorialButtonClickHandler OnClick;

    #endregion

    #region ELEMENT PARENT CONTROLLER
    
    public virtual void RenderUp()
    {
        _isRenderedOnTop = true;
    }

    public virtual void RenderDown()
    {
        _isRenderedOnTop = false;
    }

    protected virtual void Click()
    {
        // A click that arrives before RenderUp, or after RenderDown, is dropped without raising
        // OnClick.
        if (!_isRenderedOnTop)
        {
            return;
        }
        
        if (OnClick != null)
        {
            OnClick(this);
        }
    }

    #endregion
    
    #region ONABLE DISABLE

    private void OnEnable()
    {
        TutorialController.RegisterButton(this);
    }

    private void OnDisable()
    {
        TutorialController.UnregisterButton(this);
    }

    #endregion
}
