/*
 * Switches between the header panel and the clan screen by always toggling the two in opposite
 * directions. Its donate handler opens the news web page from Constants.
 */
using UnityEngine;

public class MainCanvasController : MonoBehaviour
{
    public GameObject HeaderPanel;

    public GameObject ClanScreen;

    public void ToMainScreen()
    {
        HeaderPanel.SetActive(true);
        ClanScreen.SetActive(false);
    }

    public void ToClanScreen()
    {
        HeaderPanel.SetActive(false);
        ClanScreen.SetActive(true);
    }

    public void OnDonateClick()
    {
        Application.OpenURL(Constants.DortevanNewsUrl);
    }
}
