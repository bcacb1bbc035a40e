/// <summary>
/// Holds the string keys that name tutorial steps. The manager looks each key up in the saved
/// CompleteSteps dictionary to decide whether a step starts complete. Each value is "TutorialStep"
/// followed by the constant's own name.
/// </summary>
public class TutorialStepNames {
    /// <summary>
    /// These values are written to tutorialData.json as dictionary keys, so renaming one makes an
    /// earlier save stop matching and that step is treated as incomplete again.
    /// </summary>
    public const string Intro = "TutorialStepIntro";
    public const string EnterName = "TutorialStepEnterName";
    public const string EnterCity = "TutorialStepEnterCity";
    
    /// <summary>
    /// Matching is exact and case-sensitive through the dictionary's default comparer, so a saved
    /// key "tutorialstepprestartmatch3firsttime" would not count for this step.
    /// </summary>
    public const string PreStartMatch3FirstTime = "TutorialStepPreStartMatch3FirstTime";
    public const string StartMatch3FirstTime = "TutorialStepStartMatch3FirstTime";
    public const string OpenWindowSlotsFirstTime = "TutorialStepOpenWindowSlotsFirstTime";
    public const string ChooseSlotFirstTime = "TutorialStepChooseSlotFirstTime";
    public const string BuildSlotFirstTime = "TutorialStepBuildSlotFirstTime";

    public const string PreStartMatch3SecondTime = "TutorialStepPreStartMatch3SecondTime";
    public const string StartMatch3SecondTime = "TutorialStepStartMatch3SecondTime";
    public const string OpenWindowSlotsSecondTime = "TutorialStepOpenWindowSlotsSecondTime";
    public const string ChooseSlotSecondTime = "TutorialStepChooseSlotSecondTime";
    public const string BuildSlotSecondTime = "TutorialStepBuildSlotSecondTime";

    public const string PreStartMatch3ThirdTime = "TutorialStepPreStartMatch3ThirdTime";
    public const string StartMatch3ThirdTime = "TutorialStepStartMatch3ThirdTime";
    public const string OpenWindowSlotsThirdTime = "TutorialStepOpenWindowSlotsThirdTime";
    public const string ChooseSlotThirdTime = "TutorialStepChooseSlotThirdTime";
    public const string BuildSlotThirdTime = "TutorialStepBuildSlotThirdTime";

    public const string PreStartMatch3FourthTime = "TutorialStepPreStartMatch3FourthTime";
    public const string StartMatch3FourthTime = "TutorialStepStartMatch3FourthTime";
    public const string OpenWindowSlotsFourthTime = "TutorialStepOpenWindowSlotsFourthTime";
    public const string ChooseSlotFourthTime = "TutorialStepChooseSlotFourthTime";
    public const string BuildSlotFourthTime = "TutorialStepBuildSlotFourthTime";

    public const string ChooseMatch3BonusFirstTime = "TutorialStepChooseMatch3BonusFirstTime";
    public const string BuyMatch3BonusFirstTime = "TutorialStepBuyMatch3BonusFirstTime";
    public const string ChooseMatch3BonusSecondTime = "TutorialStepChooseMatch3BonusSecondTime";
    public const string StartMatch3FifthTime = "TutorialStepStartMatch3FifthTime";

    public const string GetFirstSprout = "TutorialStepGetFirstSprout";
    public const string GoToGarden = "TutorialStepGoToGarden";
    public const string PlantSprout = "TutorialStepPlantSprout";
    public const string WateringSprout = "TutorialStepWateringSprout";

    /// <summary>
    /// Declaration order here does not set step order: the manager creates SwipeToFirstHill after
    /// GoAr and ArFindCharacter.
    /// </summary>
    public const string SwipeToFirstHill = "TutorialStepSwipeToFirstHill";

    public const string OpenWindowSlotsSixTime = "TutorialStepOpenWindowSlotsSixTime";

    public const string GoAr = "TutorialStepGoAr";
    public const string ArFindCharacter = "TutorialStepArFindCharacter";
    public const string ArTakeReward = "TutorialStepArTakeReward";
    /// <summary>
    /// The manager creates FeedCharacter right after ChooseSlotSecondTime, ahead of the match-3
    /// bonus steps.
    /// </summary>
    public const string FeedCharacter = "TutorialStepFeedCharacter";

    public const string DestroyPinata = "TutorialStepDestroyPinata";
    public const string TakePinataReward = "TutorialStepTakePinataReward";
    public const string OpenParksWindow = "TutorialStepOpenParksWindow";
    /// <summary>
    /// GoToAlley is the last step the manager creates, so it is the last one ForceCheckReadySteps
    /// visits.
    /// </summary>
    public const string GoToAlley = "TutorialStepGoToAlley";
}
