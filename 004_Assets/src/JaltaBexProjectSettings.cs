/// <summary>
/// Global debug switch, off unless changed at runtime; DebugObject reads it at Start.
/// </summary>
public static class JaltaBexProjectSettings
{
    public static bool IsDebug = false;
}
