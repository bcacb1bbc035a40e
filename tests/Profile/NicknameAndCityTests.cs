/*
 * Changes the nickname and the city or region through their windows and checks the player's data
 * afterwards. The first nickname is free and each later one costs 500 gold from a start of 1000. A
 * change that cannot be paid leaves the window open. A city can be set only once, and a region
 * takes effect at the next entry to the city.
 */
using System.Linq;
using JaltaBex.Client;
using Start;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests.ProfileJobs
{
    public class NicknameAndCityTests : CityTestBase
    {
        private void ChangeNickname(string nickname)
        {
            // The window is shown and initialized directly, then filled and confirmed as a player
            // would.
            var window = WindowsStorage.ShowWindow<WindowNameController>();
            window.Initialize();
            window.InputText.text = nickname;
            window.ClickOk();
            // Ends when the window closes or the name changes; a refused change does neither, so
            // the limit runs out, and the result is not asserted.
            EngineLoop.RunUntil(() => !WindowsStorage.IsShowing<WindowNameController>() || Player.Nickname == nickname, 300);
            // A few more steps so the wallet and window state settle before the asserts.
            EngineLoop.RunUntil(() => false, 10);
        }

        [Fact]
        public void FirstNicknameIsFreeAndALaterOneIsCharged()
        {
            ChangeNickname("Ann");
            Assert.Equal("Ann", Player.Nickname);
            Assert.Equal(1000, Player.Wallet.Gold);
            Assert.False(WindowsStorage.IsShowing<WindowNameController>());

            ChangeNickname("Bob");
            Assert.Equal("Bob", Player.Nickname);
            Assert.Equal(500, Player.Wallet.Gold);
        }

        [Fact]
        public void NicknameThatCannotBePaidForIsRefusedAndTheWindowStaysOpen()
        {
            // A is free, and B and C cost 500 each, leaving 0.
            foreach (var name in new[] { "A", "B", "C" }) ChangeNickname(name);
            Assert.Equal(0, Player.Wallet.Gold);

            // D cannot be paid for, so the name and the gold stay as they were.
            ChangeNickname("D");
            Assert.True(WindowsStorage.IsShowing<WindowNameController>());
            Assert.Equal("C", Player.Nickname);
            Assert.Equal(0, Player.Wallet.Gold);
        }

        private WindowCityController ChooseCity(int countryIndex, int cityIndex)
        {
            var window = WindowsStorage.ShowWindow<WindowCityController>();
            window.Init();
            Assert.True(EngineLoop.RunUntil(() => window.gameObject.activeSelf, 300));
            window.CoutryDropdown.value = countryIndex;
            // Setting the value alone is followed by a direct call of the change handler, which
            // loads that country's cities.
            window.ChangeCountryDropDown();
            // The city dropdown becomes interactable only once the city list has arrived.
            Assert.True(EngineLoop.RunUntil(() => window.CityesDropdown.interactable, 300));
            window.CityesDropdown.value = cityIndex;
            window.ClickOk();
            Assert.True(EngineLoop.RunUntil(() => !WindowsStorage.IsShowing<WindowCityController>(), 300));
            return window;
        }

        [Fact]
        public void ChosenCityIsSetAndASecondChoiceIsRefused()
        {
            ChooseCity(1, 1); // GB: None, Leeds, London
            Assert.Equal("GB-Leeds", Player.City);
            // The rating's own city row now has a place and is marked.
            Object.FindObjectOfType<RaitingController>().OpenRaitingWindow();
            var ownCity = Object.FindObjectOfType<WindowRatingController>().CityInWorldRatingControllerPanel.MyRatingItem;
            Assert.True(EngineLoop.RunUntil(() => ownCity.gameObject.activeSelf && ownCity.CityNameText.text == "GB-Leeds", 300));
            // The only city with a player takes place 1 and its winner icon.
            Assert.Same(RatingIconCatalogue.GetWinnerIconByPlace(1), ownCity.WinnerImage.sprite);
            WindowsStorage.CloseAllWindows();

            ChooseCity(2, 1); // US: None, Boston, Denver
            // The second choice closes the window but leaves the first city in place.
            Assert.Equal("GB-Leeds", Player.City);
        }

        [Fact]
        public void ChosenRegionIsSentAtTheNextEntryAndTheLogoFollowsIt()
        {
            var window = WindowsStorage.ShowWindow<WindowSelectRegionController>();
            // Index 5 in this list is RU.
            window.RegionDropdown.value = 5; // AU CA GB IL NZ RU US OTHER
            window.OnChange();
            window.ClickOk();
            // Confirming does not set the country yet; it is sent at the next entry to the city.
            Assert.Null(Player.Country);

            GlobalsController.Instance.sceneChangerController.MainMenuToAlley();
            Assert.True(EngineLoop.RunUntil(() => Boot.CityStarted() && Player.Country == "RU", 3000));
            // With RU as the country, HideByRegionController stays active and
            // ShowByRegionController hides itself.
            Assert.True(new GameObject().AddComponent<HideByRegionController>().gameObject.activeSelf);
            Assert.False(new GameObject().AddComponent<ShowByRegionController>().gameObject.activeSelf);
        }
    }
}
