/// <summary>
/// Kind of an AR reward creature, set on its prefab. A member's name is the AR character id:
/// lower-cased it is the creature's bundle "ar/&lt;type&gt;". The ids are the static data's AR
/// characters (AgumentReality.FirstTimeCharacther and the DropTable's ObjectIds).
/// </summary>
public enum ArRewardType
{
    Char1,
    Char2
}
