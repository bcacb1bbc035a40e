/*
 * Serializable record naming an asset bundle and an asset inside it, plus a flag for unloading;
 * equality and hashing use only the two names, so entries that differ only in needToUnload count
 * as equal.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetInBundle
{
    [SerializeField]
    private string _bundle;
    [SerializeField]
    private string _asset;
    [SerializeField]
    private bool _needToUnload = true;

    public string bundle
    {
        get { return _bundle; }
        set { _bundle = value; }
    }

    public string asset
    {
        get { return _asset; }
        set { _asset = value; }
    }

    public bool needToUnload
    {
        get { return _needToUnload; }
        set { _needToUnload = value; }
    }

    /// <summary>
    /// A null asset name equals another null name, which lets whole-bundle entries with no asset
    /// compare equal.
    /// </summary>
    protected bool Equals(AssetInBundle other)
    {
        return string.Equals(_bundle, other.bundle) && string.Equals(_asset, other.asset);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Comparing exact runtime types means an instance of a subclass never equals a plain
        // AssetInBundle with the same names.
        if (obj.GetType() != GetType()) return false;
        return Equals((AssetInBundle) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 before the XOR keeps swapped names from always colliding; a null
            // name contributes 0, and unchecked lets the product wrap on overflow.
            return ((_bundle != null ? _bundle.GetHashCode() : 0) * 397) ^ (_asset != null ? _asset.GetHashCode() : 0);
        }
    }
}
