/*
 * Tells whether the logo is shown for a country code; only RU is enabled.
 */
using System.Collections.Generic;

public class RegionSettings
{
    static readonly Dictionary<string, bool> CountryListEnabled =
        new Dictionary<string, bool>
        {
            {"RU", true },
            {"GB", false},
            {"US", false},
            {"AU", false},
            {"CA", false},
            {"NZ", false},
            {"IL", false},
            {"OTHER", false},
        };

    public static bool GetLogoEnabled(string countryCode)
    {
        // Unlisted codes leave the out value false. The lookup is case-sensitive, and a null code
        // throws.
        CountryListEnabled.TryGetValue(countryCode, out bool isLogoEnabled);
        return isLogoEnabled;
    }
}
