/*
 * Checks the rating window and its paging against the test server. Other players are made by
 * signing guests in over HTTP and setting their city, so the client's rating lists hold known
 * rows. Rows are counted from each panel's Container children, and the storage test counts the
 * places each paging call adds.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Versions;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Dto.Response;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests.ProfileJobs
{
    public class RatingTests : CityTestBase
    {
        /// <summary>Another player on the server stand-in (ids that sort before the client's take the first places).</summary>
        private void SignInGuest(string id, string cityId)
        {
            using var http = new HttpClient();
            // Posts the body as JSON to the api endpoint, naming the method in a header and adding
            // the auth token when one is given, and blocks for the response text.
            string Call(string method, object body, string token = null)
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Server.BaseUrl + "api/") { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8) };
                request.Headers.Add("JaltaBex-method", method);
                if (token != null) request.Headers.Add("x-JaltaBex-auth", token);
                return http.Send(request).Content.ReadAsStringAsync().Result;
            }
            // The sign-in's signature is the token that authorizes the guest's city change.
            var signIn = JsonConvert.DeserializeObject<GuestSignInResponse>(Call("GuestSignIn", new GuestSignInRequest { Id = id, ClientVersion = VersionManager.ClientVersion.ToString() }));
            Call("ChangeCity", new ChangeCityRequest { CityId = cityId }, signIn.Signature);
        }

        /// <summary>
        /// Reads the panel's Container field by reflection and counts its children as rows.
        /// </summary>
        private static int Rows(MonoBehaviour panel) => ((GameObject)panel.GetType().GetField("Container").GetValue(panel)).transform.childCount;

        [Fact]
        public void RatingWindowShowsTheThreeTabsAndMarksTheOwnRow()
        {
            SignInGuest("00000a", "GB-London");
            SignInGuest("00000b", "RU-Moscow");
            SignInGuest("00000c", "RU-Moscow");
            Object.FindObjectOfType<RaitingController>().OpenRaitingWindow();
            var window = Object.FindObjectOfType<WindowRatingController>();
            // Selecting the two tree tabs makes them load; the city tab is the first tab.
            window.TreeInWorldRatingSelected(true);
            window.TreeInCityRatingSelected(true);
            Assert.True(EngineLoop.RunUntil(() => Rows(window.TreeInCityRatingControllerPanel) > 0 && Rows(window.CityInWorldRatingControllerPanel) > 0
                                                  && Rows(window.TreeInWorldRatingControllerPanel) > 0, 300));

            // Two cities have players: GB-London and RU-Moscow.
            Assert.Equal(2, Rows(window.CityInWorldRatingControllerPanel));
            Assert.False(window.CityInWorldRatingControllerPanel.MyRatingItem.gameObject.activeSelf); // no city chosen yet
            // Three guests plus the client.
            Assert.Equal(4, Rows(window.TreeInWorldRatingControllerPanel));
            // The city tab lists players without a city, and the client is the only one.
            Assert.Equal(1, Rows(window.TreeInCityRatingControllerPanel)); // the only player without a city
            var own = window.TreeInWorldRatingControllerPanel.MyRatingItem;
            Assert.True(own.gameObject.activeSelf);
            // The guest ids sort before the client's, so the client is fourth.
            Assert.Equal("4", own.CountText.text);
            Assert.Same(RatingIconCatalogue.GetOwnBack(), own.BackGroundImage.sprite);
            var first = window.TreeInWorldRatingControllerPanel.Container.transform.GetChild(0).GetComponent<TreeInWorldRatingItemController>();
            Assert.Equal("1", first.CountText.text);
            Assert.Same(RatingIconCatalogue.GetBackIconByPlace(1), first.BackGroundImage.sprite);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void PagingAddsOnlyPlacesNotLoadedYet()
        {
            // Three guests sign in before the client, so the client's place is 4.
            foreach (var id in new[] { "00000a", "00000b", "00000c" }) SignInGuest(id, "GB-Leeds");
            var storage = GameManager.Instance.ratingManager.treeInWorldRatingStorage;
            int added = 0;
            storage.OnRatingAdded += (s, items) => added = items.Count;
            // The first call loads places 1 and 2, so added becomes 2.
            storage.AddPlaces(1, 2);
            Assert.True(EngineLoop.RunUntil(() => added == 2, 300));
            // This range overlaps place 2, which is already loaded, so only places 3 and 4 are
            // added and added stays 2.
            storage.AddPlaces(2, 4);
            Assert.True(EngineLoop.RunUntil(() => storage.ratingPlaces.Count == 4, 300));
            Assert.Equal(2, added);
            Assert.Equal(new[] { 1, 2, 3, 4 }, storage.ratingPlaces.OrderBy(p => p));
            Assert.True(storage.ownTreeRating.isOwn);
            Assert.Equal(4, storage.ownTreeRating.placeCount);
        }
    }
}
