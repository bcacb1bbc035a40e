/*
 * Checks that the purchase tree reports a purchase the store did not pay as failed and a paid one
 * as bought. It counts the two events on a tree built on the test static data, then buys the first
 * in-app item twice.
 */
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace JaltaBex.Tests.Client
{
    public class IAPTreeTests : EngineTestBase
    {
        [Fact]
        public void APurchaseTheStoreDidNotPayIsReportedAsFailed()
        {
            GameManager.InitInstance();
            GameManager.Instance.SetStaticData(StaticStorage.CreateTestDataStaticStorage());
            var iapTree = new GameObject("Globals").AddComponent<IAPTree>();
            int bought = 0, failed = 0;
            iapTree.OnBuy.AddListener(args => bought++);
            iapTree.OnBuyFailed.AddListener(() => failed++);
            iapTree.Init();
            var inappId = GameManager.Instance.staticStorage.StaticData.Inapps.First().Id;

            IAPTree.MStoreController.InitiatePurchase(inappId);
            Assert.Equal((0, 1), (bought, failed));

            // With the flag set, the next purchase is paid and the bought count goes up.
            StandInStore.PayNextPurchase = true;
            IAPTree.MStoreController.InitiatePurchase(inappId);
            Assert.Equal((1, 1), (bought, failed));
        }
    }
}
