using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A BundleRequirer that adds no members, so it inherits preload collection unchanged.
/// </summary>
public class SceneController : BundleRequirer
{
}
