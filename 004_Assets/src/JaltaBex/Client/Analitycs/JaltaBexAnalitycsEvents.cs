/*
 * Holds analytics event names as string constants, grouped as first-time events, NeverAsk,
 * AskLater and RateUs, start and tutorial, M3 events, hills and alleys, slots, character, garden,
 * purchase and AR.
 */
namespace JaltaBex.Client.Analitycs
{
    public class JaltaBexAnalitycsEvents
    {
        /// <summary>
        /// These two carry a "FirstTimeEvents:" group prefix in the string, and every other value
        /// equals its constant name.
        /// </summary>
        public const string FirstTimeEventsPlayButtonClick = "FirstTimeEvents:PlayButtonClick";
        public const string FirstTimeEventsDownloadsComplete = "FirstTimeEvents:DownloadsComplete";
        
        public const string NeverAsk = "NeverAsk";
        public const string AskLater = "AskLater";
        public const string RateUs = "RateUs";
        
        /// <summary>
        /// Changing a value renames the event for every caller that sends it, so events before and
        /// after the change are reported under different names.
        /// </summary>
        public const string StartWindowShow = "StartWindowShow";
        public const string PlayButtonClick = "PlayButtonClick";
        public const string IntroWindowShow = "IntroWindowShow";
        public const string TutorialStepComplete = "TutorialStepComplete";


        public const string M3StartGame = "M3StartGame";
        public const string M3BuyMoves = "M3BuyMoves";
        public const string M3UseShovel = "M3UseShovel";
        public const string M3BuyShovel = "M3BuyShovel";
        public const string M3BuyBonus = "M3BuyBonus";
        public const string M3LevelComplete = "M3LevelComplete";
        public const string M3Loose = "M3Loose";

        public const string HillComplete = "HillComplete";
        public const string AlleyComplete = "AlleyComplete";

        public const string SlotStep = "SlotStep";
        public const string SlotComplete = "SlotComplete";

        public const string CharacterFeed = "CharacterFeed";

        public const string GardenEnter = "GardenEnter";
        public const string GardenWatering = "GardenWatering";
        public const string GardenPlant = "GardenPlant";
        public const string GardenGrow = "GardenGrow";

        public const string IAPBuy = "IAPBuy";

        public const string AREnter = "AREnter";
        public const string ARTakeReward = "ARTakeReward";
    }
}
