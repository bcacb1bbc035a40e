using System;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using UnityEngine;
using Xunit;
using DtoPlayer = JaltaBex.Shared.Dto.Entity.Player;

namespace JaltaBex.Tests.Client
{
    public class TutorialTests : EngineTestBase
    {
        public TutorialTests()
        {
            new GameObject("Globals").AddComponent<GlobalsController>();
        }

        // What a sign-in hands the client: the static data and the player's profile.
        private static void SignIn(string playerId)
        {
            var data = new DtoPlayer { Id = playerId };
            data.Match3.Level = 1;
            GameManager.Instance.SetStaticData(StaticStorage.CreateTestDataStaticStorage());
            GameManager.Instance.InitTimer(DateTime.UtcNow, 1);
            GameManager.Instance.InitDynamicData(new Profile { Player = data });
            TutorialController.Initialize();
        }

        [Fact]
        public void StepsShowInOrderAndSkipEndsTheTutorialForThisPlayerOnly()
        {
            SignIn("me");
            Assert.Equal(TutorialButtonTypes.None, TutorialController.CurrentStepButtonType);

            // Closing the intro window completes the intro; the next step points at the match-3 start.
            UnityEngine.Object.FindObjectOfType<WindowIntro>().Close();
            Assert.True(TutorialController.IsStepComplete(TutorialStepNames.Intro));
            Assert.Equal(TutorialButtonTypes.OpenStartMatch3Window, TutorialController.CurrentStepButtonType);

            TutorialController.Skip();
            Assert.True(TutorialController.IsComplete);
            Assert.False(TutorialController.IsShowing);

            // The saved progress is read back on the next sign-in, and belongs to its player only.
            SignIn("me");
            Assert.True(TutorialController.IsComplete);
            SignIn("other");
            Assert.False(TutorialController.IsComplete);
            Assert.Equal(TutorialButtonTypes.None, TutorialController.CurrentStepButtonType);
        }
    }
}
