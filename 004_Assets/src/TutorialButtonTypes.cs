/// <summary>
/// What a tutorial button does; a step is shown on the registered button of its type. None is
/// the default of an unset button; Empty steps pass by a tap anywhere on the tutorial window.
/// </summary>
public enum TutorialButtonTypes
{
    None,
    Empty,
    OpenStartMatch3Window,
    PlayMatch3,
    OpenHillSlotsWindow,
    ChooseHillSlot,
    BuildHillSlot,
    ChooseMatch3Bonus,
    BuyMatch3Bonus,
    OpenAr,
    TakeArReward,
    DestroyPinata,
    TakePinataReward,
    OpenParksWindow,
    ChooseAlley,
    OpenGarden,
    ChooseGardenSlot,
    WateringGardenSlot
}
