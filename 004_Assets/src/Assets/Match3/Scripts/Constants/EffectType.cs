/*
 * Effect kinds are kept as static prototype instances, each with an effect name, an embed flag, a
 * rotation, an optional sound name and, for popups, an asset name and lifetime. init binds a
 * prototype to an item, a version suffix and a position by returning a new instance, and leaves
 * the shared prototype unchanged. Both constructors resolve the AudioClip at once through
 * updateSound, which prefers the item's sound over the catalogue's. addEffect builds a
 * DisplayObject under a parent by trying the item's effect, then the asset resource, then an
 * embedded catalogue effect. playSound plays the resolved clip when SoundHelper allows it.
 */
using UnityEngine;

namespace Assets.Match3.Scripts.Constants
{
    public class EffectType
    {
        /// <summary>
        /// These prototypes are built during static initialization, when no item is set, so each
        /// one that has a sound name gets its clip from Catalogue.soundHelper at that moment.
        /// </summary>
        public static EffectType MOVE_TO_TARGET = new EffectType("MoveToTarget", false, 0, "MoveToTargetSound");
        public static EffectType MOVE_TO_FIELD = new EffectType("MoveToField", false, 0, "MoveToFieldSound");
        public static EffectType MOVE_TO_SUN = new EffectType("MoveToSun", true, 0, "MoveToSunSound");
        public static EffectType CRACK = new EffectType("Crack", false, 0, "CrackSound");
        public static EffectType EXPLODE = new EffectType("Crack", false, 0, "CrackSound");
        public static EffectType BOMB_EXPLOSION = new EffectType("ExplodeByBomb", true, 0, "BombExplosionSound");
        public static EffectType BOMB_TO_SUN_TRAIL = new EffectType("MoveToSun", true, 0, "MoveToSunSound");
        public static EffectType DESTROYER_EXPLOSION = new EffectType("ExplodeBySun", true, 0, "DestroyerExplosionSound");
        public static EffectType DESTROYER_EXPLOSION_END = new EffectType("ExplodeBySunEnd", true);
        public static EffectType DESTROY_ALL = new EffectType("ExplodeBySun", true, 0, "DestroyerExplosionSound");
        public static EffectType MOVE_TO_COINS = new EffectType("MoveToCoins", true, 0, "MoveToCoinsSound");
        public static EffectType STEPS_TO_BOMB = new EffectType("StepsToBomb", true, 0, "StepsToBombSound");
        public static EffectType POP_COIN = new EffectType("PopCoin", false, 0, "CrackSound");
        public static EffectType REMOVE = new EffectType("Remove", false, 0, "RemoveSound");
        public static EffectType MOVE_ASIDE = new EffectType("MoveAside", false, 0, "SwapSound");
        public static EffectType BLOW_0 = new EffectType("Blow0", true, 0, "SwapSound");
        public static EffectType BLOW_90 = new EffectType("Blow90", true, 0, "SwapSound");
        public static EffectType BLOW_180 = new EffectType("Blow180", true, 0, "SwapSound");
        public static EffectType BLOW_270 = new EffectType("Blow270", true, 0, "SwapSound");
        public static EffectType SHAKE = new EffectType("Shake", false, 0, "ShakeSound");
        public static EffectType FLASH = new EffectType("Flash", false, 0, "FlashSound");
        public static EffectType JOIN_HORIZONTAL = new EffectType("JoinHorizontal", false, 0, "JoinHorizontalSound");
        public static EffectType JOIN_VERTICAL = new EffectType("JoinVertical", false, 0, "JoinVerticalSound");
        public static EffectType BOUNCE = new EffectType("Bounce", false, 0, "BounceSound");
        public static EffectType APPEAR = new EffectType("Appear", false, 0, "AppearSound");
        public static EffectType CLICK = new EffectType("Click", false, 0, "ClickSound");
        public static EffectType MIX = new EffectType("Mix", false, 0, "MixSound");
        /// <summary>
        /// These entries have no effect name, no asset and embed off. Unless an item bound through
        /// init supplies an effect, addEffect returns null for them and only their sound is used.
        /// </summary>
        public static EffectType MATCH_1 = new EffectType(null, false, 0, "Match1Sound");
        public static EffectType MATCH_2 = new EffectType(null, false, 0, "Match2Sound");
        public static EffectType MATCH_3 = new EffectType(null, false, 0, "Match3Sound");
        public static EffectType MATCH_4 = new EffectType(null, false, 0, "Match4Sound");
        public static EffectType END_LEVEL = new EffectType(null, false, 0, "EndLevelSound");
        public static EffectType TIMER_TICK = new EffectType(null, false, 0, "TimerTickSound");

        /// <summary>
        /// Popup entries also name the asset passed to GraphicCache.getHelperResource and a
        /// lifetime of 5; within this class that lifetime is only stored and copied.
        /// </summary>
        public static EffectType POPUP_BOMB_STACK = new EffectType("BombStack", true, 0, "PopupBombStackSound", "match3/popups", 5.0f);
        public static EffectType POPUP_FOUR_MATCHES_STACK = new EffectType("FourMatches", true, 0, "PopupFourMatchesSound", "match3/popups", 5.0f);
        public static EffectType POPUP_FIVE_MATCHES_STACK = new EffectType("FiveMatches", true, 0, "PopupFiveMatchesSound", "match3/popups", 5.0f);
        public static EffectType POPUP_MANY_TARGETS_STACK = new EffectType("ManyTargets", true, 0, "PopupManyTargetsSound", "match3/popups", 5.0f);
        public static EffectType POPUP_THREE_MATCHES_STACK = new EffectType("ThreeMatches", true, 0, "PopupThreeMatchesSound", "match3/popups", 5.0f);
        public static EffectType POPUP_TWO_SUNS_STACK = new EffectType("TwoSuns", true, 0, "PopupTwoSunsSound", "match3/popups", 5.0f);
        public static EffectType POPUP_RED_BOMB = new EffectType("RedBomb", true, 0, "PopupRedBombSound", "match3/popups", 5.0f);
        public static EffectType POPUP_BOMB_COMBO = new EffectType("BombCombo", true, 0, "PopupRedBombSound", "match3/popups", 5.0f);
        public static EffectType POPUP_RESHUFFLE = new EffectType("Reshuffle", true, 0, "PopupRedBombSound", "match3/popups", 5.0f);

        private string _name;
        private string _soundName;
        private string _asset;
        public float _lifeTime;
        public string _version;
        private bool _embed;
        /// <summary>
        /// Set only through init. When present, effect and sound lookups first go to the item's
        /// static object at the item's level.
        /// </summary>
        private Math3Bridge.DataManagers.GameItemData _item;
        private int _rotation;

        private AudioClip _sound;

        /// <summary>
        /// When null, addEffect centers the effect on its parent; otherwise x and y are used as
        /// world coordinates.
        /// </summary>
        private Math3Bridge.Utilities.Point _position;

        /// <summary>
        /// Prototype constructor; the defaults give no rotation, sound, asset or lifetime.
        /// </summary>
        public EffectType(string name, bool embed, int rotation = 0, string sound = null, string asset = null, float lifeTime = 0)
        {
            _name = name;
            _embed = embed;
            _rotation = rotation;
            _soundName = sound;
            _asset = asset;
            _lifeTime = lifeTime;
            updateSound();
        }

        /// <summary>
        /// Copies every setting of the prototype and adds the binding. _sound is resolved again,
        /// not copied, because the item may supply a different clip for its level.
        /// </summary>
        private EffectType(EffectType type, Math3Bridge.DataManagers.GameItemData item, string version, Math3Bridge.Utilities.Point position = null)
        {
            _name = type.name;
            _soundName = type.soundName;
            _embed = type.embed;
            _rotation = type._rotation;
            _asset = type._asset;
            _lifeTime = type._lifeTime;
            _item = item;
            _version = version;
            _position = position;
            updateSound();
        }

        /// <summary>
        /// Returns a fresh bound copy, so the static prototype can be reused for other items;
        /// version becomes a suffix of fullName.
        /// </summary>
        public EffectType init(Math3Bridge.DataManagers.GameItemData item, string version = null, Math3Bridge.Utilities.Point position = null)
        {
            return new EffectType(this, item, version, position);
        }

        /// <summary>
        /// With no sound name, nothing is looked up and _sound stays null. The item's clip wins;
        /// the catalogue is asked only when there is no item or the item gives no clip for this
        /// name and level.
        /// </summary>
        private void updateSound()
        {
            if (_soundName == null) { return; }
            if (_item != null)
            {
                _sound = _item.staticObject.getSound(_soundName, _item.level);
            }
            if (_sound == null)
            {
                _sound = Catalogue.soundHelper.getSound(this);
            }
        }

        public void playSound()
        {
            // A resolved clip and SoundHelper.checkSound must both allow it; a missing clip is
            // simply skipped.
            if (_sound != null && Managers.SoundHelper.checkSound(this))
            {
                SoundManager.PlaySound(_sound);
            }
        }

        /// <summary>
        /// Returns null when no source yields an effect.
        /// </summary>
        public Utilities.DisplayObject addEffect(Utilities.DisplayObject parent)
        {
            GameObject internalEffect = null;
            Utilities.DisplayObject effect = null;
            if (_item != null)
            {
                effect = _item.staticObject.getEffect(fullName, _item.level);
                if (effect != null)
                {
                    // With worldPositionStays false, the effect keeps its local transform, so it
                    // ends up placed relative to the parent.
                    effect.transform.SetParent(parent.transform, false);
                }
            }
            // A resource found here replaces any item effect found above, so asset-based popups
            // take precedence.
            if (_asset != null)
            {
                internalEffect = Utilities.GraphicCache.getHelperResource(_asset, fullName, parent.transform);
                if (internalEffect != null)
                {
                    effect = internalEffect.GetComponent<Utilities.DisplayObject>();
                    if (effect == null)
                    {
                        effect = internalEffect.AddComponent<Utilities.DisplayObject>();
                    }
                }
            }
            // The catalogue effect serves as a template, so it is cloned under the parent rather
            // than moved.
            if (effect == null && embed)
            {
                effect = Catalogue.effectsHelper.getEffect(this);
                if (effect != null)
                {
                    effect = UnityEngine.Object.Instantiate(effect.gameObject, parent.transform).GetComponent<Utilities.DisplayObject>();
                }
            }
            if (effect != null)
            {
                Transform transform = effect.transform;
                // Without a position the effect sits at the parent's origin. With one, x and y are
                // world values and z comes from the parent, so the effect stays in the parent's
                // depth plane.
                if (_position == null)
                {
                    transform.localPosition = new Vector3(0, 0);
                }
                else
                {
                    transform.position = new Vector3(_position.x, _position.y, parent.transform.position.z);
                }
                transform.localScale = Vector3.one;
                effect.name = "EffectObject " + fullName;
            }
            if (_rotation != 0)
            {
                effect.transform.localRotation = new Quaternion(0, 0, _rotation, 0);
            }
            return effect;
        }

        /// <summary>
        /// Name plus the optional version suffix, e.g. Flash with version B gives FlashB. A null
        /// name with version B gives B, because appending to a null string treats it as empty.
        /// </summary>
        public string fullName
        {
            get
            {
                string value = name;
                if (_version != null)
                {
                    value += _version;
                }
                return value;
            }
        }

        public string name
        {
            get
            {
                return _name;
            }
        }

        public AudioClip sound
        {
            get
            {
                return _sound;
            }
        }

        public string soundName
        {
            get
            {
                return _soundName;
            }
        }

        public bool embed
        {
            get
            {
                return _embed;
            }
        }

        public Math3Bridge.DataManagers.GameItemData item
        {
            get
            {
                return _item;
            }
        }
    }
}
