/// <summary>
/// Screens of the city view; NONE hides them all.
/// </summary>
public enum ScreenCityState
{
    NONE,
    TREE,
    CLAN,
    METIO,
    ARMY,
    FERTILIZER,
    WATER
}
