/// <summary>
/// Raised by AugmentedRealityMain when a reward creature is caught.
/// </summary>
public delegate void AugmentedRealityCatchEvent();
