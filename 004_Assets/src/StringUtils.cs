/// <summary>
/// Builds amount labels with a smaller "x" before the number; floats are truncated.
/// </summary>
public class StringUtils
{
    public static string GetAmountString(int amount)
    {
        return "<size=75%>x<size=100%>" + amount;
    }

    public static string GetAmountString(float amount)
    {
        return GetAmountString((int)amount);
    }
}
