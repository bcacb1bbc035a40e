using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class WindowRateUsController : AnimWindowController
{
	public Image GoogleImage;
	public Image AppStoreImage;
	
	private string _rateUsKey;

	private string _androidRateURL = "market://details?id=com.example.ecoapp";
	
	public void Init(string rateUsKey)
	{
		_rateUsKey = rateUsKey;
		GoogleImage.gameObject.SetActive(false);
		AppStoreImage.gameObject.SetActive(false);

#if UNITY_IOS
		AppStoreImage.gameObject.SetActive(true);
#else
		GoogleImage.gameObject.SetActive(true);
#endif
	}

	public void ClickRateUs()
	{
		PlayerPrefs.SetInt(_rateUsKey, (int)RateUsConst.RATE_SHOWED);
		Application.OpenURL(_androidRateURL);
		AnalyticService.SendEvent("RateUs");
		Close(false);
	}

	public void ClickNo()
	{
		PlayerPrefs.SetInt(_rateUsKey, (int)RateUsConst.RATE_SHOWED);
		AnalyticService.SendEvent("NeverAsk");
		Close(false);
	}

	public void ClickReminingLater()
	{
		PlayerPrefs.SetInt(_rateUsKey, (int)RateUsConst.RATE_REGISTERED);
		AnalyticService.SendEvent("AskLater");
		Close(false);
	}
}
