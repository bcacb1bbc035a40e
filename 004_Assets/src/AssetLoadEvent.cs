/*
 * A UnityEvent that hands listeners a string and an AssetBundle.
 */
using UnityEngine;
using UnityEngine.Events;

public class AssetLoadEvent : UnityEvent<string, AssetBundle>
{

}
