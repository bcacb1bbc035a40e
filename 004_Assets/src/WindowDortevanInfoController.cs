using JaltaBex.Client;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowDortevanInfoController : AnimWindowController
{
	public Image AnimalImage;
	public TextMeshProUGUI DescText;

	// Locale: key: animal{number}.title, animal{number}.desc

	/// <summary>
	/// Uses the same sprite "Animals/animal{number}" and locale keys as the preloader slides.
	/// </summary>
	public void Init(int number)
	{
		SetTitleWindowText = LocaleManager.InstanceGetString("animal" + number + ".title");
		DescText.text = LocaleManager.InstanceGetString("animal" + number + ".desc");
		AnimalImage.sprite = Resources.Load<Sprite>("Animals/animal" + number);
	}
}
