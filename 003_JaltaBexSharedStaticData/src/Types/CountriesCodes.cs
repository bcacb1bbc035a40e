/*
 * Country codes as two-letter uppercase ISO 3166-1 alpha-2 values, with "OTHER" for any country
 * not listed here.
 */
namespace JaltaBex.Shared.StaticData.Types
{
    public class CountriesCodes
    {
        public const string RussianFederation = "RU";
        public const string UnitedKingdom = "GB";
        public const string UnitedStates = "US";
        public const string Canada = "CA";
        public const string Australia = "AU";
        public const string Newzealand = "NZ";
        public const string Israel = "IL";
        public const string Other = "OTHER";
    }
}
