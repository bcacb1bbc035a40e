/*
 * Gathers the method name strings that request classes pass to RequestBind(Name = ...), so every
 * request type and any code that matches on its bound name use one spelling per API call.
 */
namespace JaltaBex.Shared.Dto
{
    /// <summary>
    /// Each value is identical to its constant's identifier; changing a value changes the Name that
    /// RequestBind gives every class using it, while renaming the constant only touches source.
    /// StartMatch3Request binds a literal "StartMatch3" instead of a constant here.
    /// </summary>
    public class MethodStrings
    {
        /// <summary>
        /// Being const, these strings are copied into each assembly that uses them at compile time,
        /// so a changed value reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string AgumentReality = "AgumentReality";
        public const string AgumentRealityClaim = "AgumentRealityClaim";
        public const string AgumentRealityDiscard = "AgumentRealityDiscard";
        public const string AgumentRealityTry = "AgumentRealityTry";
        public const string AssetList = "AssetList";
        public const string BulkCommand = "BulkCommand";
        public const string ChangeCity = "ChangeCity";
        public const string ChangeCountry = "ChangeCountry";
        public const string ChangeNickname = "ChangeNickname";
        public const string CitiesByCountry = "CitiesByCountry";
        /// <summary>
        /// CitiesByNameRequest, bound to this name, inherits from CitiesByCountryRequest and so
        /// carries Language and CountryIso3 besides CityName.
        /// </summary>
        public const string CitiesByName = "CitiesByName";
        /// <summary>
        /// CityRating, PersonalRating and WorldRating bind to subclasses of RatingRequestBase,
        /// which carry StartPlace and EndPlace.
        /// </summary>
        public const string CityRating = "CityRating";
        public const string Country = "Country";
        public const string GuestSignIn = "GuestSignIn";
        public const string LiveRequest = "LiveRequest";
        public const string LiveRequestClaim = "LiveRequestClaim";
        public const string LiveRequestGiftTake = "LiveRequestGiftTake";
        public const string LiveRequestSend = "LiveRequestSend";
        public const string LocaleDataGet = "LocaleDataGet";
        public const string Payment = "Payment";
        public const string PersonalRating = "PersonalRating";
        public const string ProfileGet = "ProfileGet";
        public const string ReloadStatic = "ReloadStatic";
        /// <summary>
        /// ReloadStatic and the ServerPlayer names bind to requests derived from ServerRequest,
        /// which carry a Key field; the ServerPlayer ones also carry a PlayerId.
        /// </summary>
        public const string ServerPlayerDeleteAccount = "ServerPlayerDeleteAccount";
        public const string ServerPlayerResetAccount = "ServerPlayerResetAccount";
        public const string ServerPlayerResetParks = "ServerPlayerResetParks";
        public const string ServerPlayerResourceAdd = "ServerPlayerResourceAdd";
        public const string ServerPlayerSetMatch3Level = "ServerPlayerSetMatch3Level";
        public const string ServerPlayerSetMatch3Lives = "ServerPlayerSetMatch3Lives";
        public const string ServerPlayerSetNickname = "ServerPlayerSetNickname";
        public const string ServerTime = "ServerTime";
        public const string SignIn = "SignIn";
        public const string SocialBind = "SocialBind";
        public const string SocialSignIn = "SocialSignIn";
        public const string SocialUnbind = "SocialUnbind";
        public const string StaticDataGet = "StaticDataGet";
        public const string Telemetry = "Telemetry";
        public const string WorldRating = "WorldRating";
        public const string Unknown = "Unknown";
        public const string Authorize = "Authorize";

        public const string MethodPrefix = "JaltaBex-method";
    }
}
