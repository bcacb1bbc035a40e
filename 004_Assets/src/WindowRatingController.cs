/*
 * Rating window with three panels. init builds the city-in-world panel right away, and each tree
 * panel is built the first time its selection handler runs.
 */
using JaltaBex.Client;
using UnityEngine;


public class WindowRatingController : BaseWindowController
{
    public TreeInCityRatingController TreeInCityRatingControllerPanel;
    public TreeInWorldRatingController TreeInWorldRatingControllerPanel;
    public CityInWorldRatingController CityInWorldRatingControllerPanel;

    private bool treeInCityInit = false;
    private bool treeInWorldInit = false;
    /// <summary>
    /// Starts as true because init already builds this panel, so CityInWorldRatingSelected only
    /// shows or hides it.
    /// </summary>
    private bool cityInWorldInit = true;


    public void init() {
        CityInWorldRatingControllerPanel.init();
    }

    public void TreeInCityRatingSelected(bool data) {

        TreeInCityRatingControllerPanel.gameObject.SetActive(data);

        // The panel is initialized on the first call even when data is false; later calls only
        // show or hide it.
        if (!treeInCityInit)
        {
            treeInCityInit = true;
            TreeInCityRatingControllerPanel.init();
        }
    }

    public void TreeInWorldRatingSelected(bool data)
    {

        TreeInWorldRatingControllerPanel.gameObject.SetActive(data);

        if (!treeInWorldInit)
        {
            treeInWorldInit = true;
            TreeInWorldRatingControllerPanel.init();
        }
    }

    public void CityInWorldRatingSelected(bool data)
    {

        CityInWorldRatingControllerPanel.gameObject.SetActive(data);

        if (!cityInWorldInit)
        {
            cityInWorldInit = true;
            CityInWorldRatingControllerPanel.init();
        }
    }

    public override void Dispose()
    {
    }
}
