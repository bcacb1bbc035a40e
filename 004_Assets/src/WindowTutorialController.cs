/*
 * Slide-show window. Each click shows the next sprite from SpritesList, and a click on the last
 * one closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WindowTutorialController : BaseWindowController, IPointerClickHandler
{
    public Image SlideImage;
    public List<Sprite> SpritesList;

    private int _currentSprite = 0;
    
    void Start()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The first slide is whatever SlideImage shows initially. With 3 sprites, two clicks show
        // items 1 and 2 and the third click closes.
        if (_currentSprite < SpritesList.Count - 1)
        {
            _currentSprite++;
            SlideImage.sprite = SpritesList[_currentSprite];
        }
        else
        {
            Close();
        }
    }

    public void Init()
    {
        
    }

    public override void Dispose()
    {
    }
}
