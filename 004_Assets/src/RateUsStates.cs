/// <summary>
/// Rate-us answer stored under the PlayerPrefs key "RateUsStatus". WindowRateUsController writes
/// it through RateUsConst, so the values of both enums must stay equal.
/// </summary>
public enum RateUsStates
{
    None = 0,
    Never = 1,
    Later = 2
}

/// <summary>
/// Values the rate-us window stores: shown (rated or refused) never asks again, registered asks
/// later.
/// </summary>
public enum RateUsConst
{
    RATE_SHOWED = (int)RateUsStates.Never,
    RATE_REGISTERED = (int)RateUsStates.Later
}
