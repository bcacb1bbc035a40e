/*
 * Lets composite format strings read properties by name. The format part of a placeholder such as
 * {0:Score} names the property, which is read from the wrapped object through reflection and
 * printed with ToString.
 */
using System.Reflection;

public class LocaleFormat : System.IFormattable
{
    private object _manager;

    public LocaleFormat(object manager)
    {
        _manager = manager;
    }

    public string ToString(string format, System.IFormatProvider provider)
    {
        PropertyInfo prop = _manager.GetType().GetProperty(format);
        var val = prop.GetValue(_manager, null);
        return val.ToString();
    }
}
