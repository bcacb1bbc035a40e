/// <summary>
/// Kind of an AR reward creature, set on its prefab. A member's name is the AR character id:
/// lower-cased it is the creature's bundle "ar/&lt;type&gt;". The ids come with the server's AR
/// answers and the prefabs, none of which is in this project, so no member is declared yet.
/// </summary>
public enum ArRewardType
{
}
