namespace JaltaBex.Shared.Dto.Response
{
    /// <summary>
    /// Results of the API commands. The server sends the number in a header and the client casts
    /// it back, so the values must not change. Success is 0 everywhere; Ok names the same value.
    /// </summary>
    public enum DefaultOperationState { Success = 0 }

    public enum AgumentRealityOperationState { Success = 0 }

    public enum AgumentRealityTryOperationState { Success = 0 }

    public enum AgumentRealityClaimOperationState { Success = 0 }

    public enum AgumentRealityDiscardOperationState { Success = 0 }

    public enum AssetListOperationState { Success = 0 }

    public enum BulkCommandOperationState
    {
        Success = 0,
        Ok = Success,
        ClientVersionNotActual = 1,
        // The client's name for the same refusal (CommandManager).
        ERROR_NOT_SUPPORT_VERSION = ClientVersionNotActual,
        ERROR_SKIP = 3
    }

    public enum ChangeCityOperationState { Success = 0 }

    public enum ChangeCountryOperationState { Success = 0 }

    public enum ChangeNicknameOperationState { Success = 0 }

    public enum CitiesByCountryOperationState { Success = 0 }

    public enum CityRatingOperationState { Success = 0 }

    public enum CountryOperationState { Success = 0 }

    public enum GuestSignInOperationState
    {
        Success = 0,
        ClientVersionNotActual = 1,
        UpdateRequired = 2
    }

    public enum LocaleDataGetOperationState
    {
        Success = 0,
        UserLocaleIsLast = 1
    }

    public enum PaymentOperationState { Success = 0 }

    public enum PersonalRatingOperationState { Success = 0 }

    public enum ProfileGetOperationState { Success = 0 }

    public enum ServerTimeOperationState { Success = 0 }

    public enum SocialBindOperationState
    {
        Success = 0,
        Failed = 1,
        AlreadyBound = 2
    }

    public enum SocialSignInOperationState { Success = 0 }

    public enum SocialUnbindOperationState
    {
        Success = 0,
        Failed = 1
    }

    public enum StaticDataGetOperationState
    {
        Success = 0,
        ServerSideErrorLoadJaltaBexClientConfiguration = 1
    }

    public enum WorldRatingOperationState { Success = 0 }
}

namespace JaltaBex.Shared.Dto.Response.Ep
{
    public enum EntryPointOperationState
    {
        Success = 0,
        Ok = Success
    }
}
