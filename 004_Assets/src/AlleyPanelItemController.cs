/*
 * Draws one alley tile and handles taps on it. Init sets the label, icon, lock, hunger and
 * coming-soon markers from the alley, and registers a tutorial button on the tutorial's second
 * alley. A tap shows a hint for coming-soon or locked alleys and otherwise passes the alley to the
 * callback given to Init.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class AlleyPanelItemController : MonoBehaviour , IPointerClickHandler
{
	public Image LockImage;
	public Image AlleyImage;
	public TextMeshProUGUI LabelText;
	public Image FeedIcon;
	public GameObject ComingSoon;
	
	private Alley _alley;
	private Action<Alley> _onClick;

	public void Init(Alley alley, Action<Alley> onClick = null)
	{
		_alley = alley;
		_onClick = onClick;

		LabelText.text = LocaleManager.InstanceGetString(alley.Id + ".title");

		// The lock shows only when the alley is neither available nor coming soon; e.g.
		// IsAvailable false with IsComingSoon true hides the lock and shows the image.
		LockImage.gameObject.SetActive(!alley.IsAvailable && !alley.IsComingSoon);
		AlleyImage.gameObject.SetActive(alley.IsAvailable || alley.IsComingSoon);
		
		SpriteLoader.SetSprite(alley.Id, AlleyImage, "AlleyIcons");
		
		bool isAnyHillHungry = _alley.Hills.Any(x => x.IsAnybodyHangry);
		FeedIcon.gameObject.SetActive(isAnyHillHungry);
		ComingSoon.SetActive(alley.IsComingSoon);
		
		if (string.Equals(_alley.Id, TutorialStepGoToAlley.SecondAlleyId, StringComparison.CurrentCultureIgnoreCase))
        {
            var button = gameObject.AddComponent<TutorialUiButton>();
            button.Type = TutorialButtonTypes.ChooseAlley;
            button.Offset = new Vector3(0, 250, 0);
            TutorialController.RegisterButton(button);
        }
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Coming soon is checked first, so an alley flagged both ways shows the future-alley hint.
		if (_alley.IsComingSoon)
		{
			ToolTipSystem.Show("parks_map_future_alley.hint", transform);
			return;
		}
		
		if (!_alley.IsAvailable)
		{
			ToolTipSystem.Show("parks_map_locked_alley.hint", transform);
			return;
		}

		if (_onClick != null)
		{
			_onClick(_alley);
		}
	}
	
	private void OnDestroy()
	{
		_alley = null;
	}
}
