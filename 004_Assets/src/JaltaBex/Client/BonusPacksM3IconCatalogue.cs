/*
 * Makes four inspector-assigned pack sprites available through a static lookup by pack id while an
 * instance is alive: Awake registers them and OnDestroy clears the shared map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaltaBex.Client
{
    public class BonusPacksM3IconCatalogue : MonoBehaviour
    {
        private static readonly Dictionary<string, Sprite> BonusPacksIcons = new Dictionary<string, Sprite>();

        [SerializeField] private Sprite _dynamitBundle;
        [SerializeField] private Sprite _bombAndSpider;
        [SerializeField] private Sprite _shovel;
        [SerializeField] private Sprite _spider;

        private void Awake()
        {
            init();
        }

        private void init()
        {
            // Dictionary.Add throws on a key that already exists, so a second instance cannot wake
            // while another instance's entries are still registered.
            BonusPacksIcons.Add("pack_dynamitBundle", _dynamitBundle);
            BonusPacksIcons.Add("pack_bombAndSpider", _bombAndSpider);
            BonusPacksIcons.Add("pack_shovel", _shovel);
            BonusPacksIcons.Add("pack_spider", _spider);
        }

        private void clear()
        {
            BonusPacksIcons.Clear();
        }

        public static Sprite GetBonusPackIconByType(string type)
        {
            // An unknown id, or any lookup before Awake or after OnDestroy, throws
            // KeyNotFoundException.
            return BonusPacksIcons[type];
        }
        
        private void OnDestroy()
        {
            clear();
        }
    }
}
