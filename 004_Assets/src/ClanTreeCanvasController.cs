/*
 * Fills a clan screen's two text fields once at start from shared game state and routes its button
 * handlers. Start reads the own city's placeCount from the rating storage and the player's city
 * name. The rating and daily-quest handlers open their windows through WindowsStorage and
 * initialise them, while the other handlers have empty bodies.
 */
using JaltaBex.Client;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClanTreeCanvasController : MonoBehaviour
{
    public TextMeshProUGUI TextAmount;
    public TextMeshProUGUI CityNameText;

    private void Start()
    {
        var countTreesOfCommunity = GameManager.Instance.ratingManager.cityInWorldRatingStorage.ownCityRating.placeCount;

        // A count of zero or below shows a dash instead of a number: 0 shows "—" and 3 shows "3".
        if (countTreesOfCommunity > 0)
        {
            TextAmount.text = countTreesOfCommunity.ToString();
        }
        else
        {
            TextAmount.text = "—";
        }

        CityNameText.text = GameManager.Instance.playerBl.City;
    }

    
    public void OpenReportsWindow()
    {
    }

    public void OpenRaitingWindow()
    {
        WindowRatingController windowRatingController = WindowsStorage.ShowWindow<WindowRatingController>();
        windowRatingController.init();
    }


    public void OpenChatWindow()
    {
    }

    public void OpenPaperWindow()
    {
    }
    
    public void OpenCityQuest()
    {
    }

    public void OpenDailyTaskInfo()
    {
        var win = WindowsStorage.ShowWindow<WindowInfoController>();
        // The window is initialised with the "daily_quest" key right after ShowWindow returns it.
        win.Init("daily_quest");
    }

    public void OpenWindowFamous()
    {
    }
}
