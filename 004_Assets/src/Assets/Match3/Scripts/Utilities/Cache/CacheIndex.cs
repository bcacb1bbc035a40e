/*
 * Tags a pooled instance with its game item and source prefab name.
 */
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.Utilities.Cache
{
    public class CacheIndex : UnityEngine.MonoBehaviour
    {
        public GameItemData item;
        public string prefabName = "default";
    }
}
