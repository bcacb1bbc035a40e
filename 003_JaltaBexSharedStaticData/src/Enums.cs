/*
 * Shared enums and interfaces for the static data: locale languages, booster value kinds, slot
 * kinds, objects with levels, and the storage that finds static objects by string id.
 */
using System;

namespace JaltaBex.Shared.StaticData
{
    /// <summary>
    /// Languages of the locale files; names and values are those of the client's SystemLanguage.
    /// </summary>
    public enum JaltaBexLanguages
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    /// <summary>
    /// There are two kinds of booster value, Absolute and Relative.
    /// </summary>
    public enum BoosterValueType
    {
        Absolute,
        Relative
    }


    /// <summary>
    /// Objects with levels expose an initial level number and an array of ObjectLevel entries, each
    /// readable and replaceable through a get/set pair.
    /// </summary>
    public interface ILevel
    {
        int GetInitialLevel();
        void SetInitialLevel(int initialLevel);
        ObjectLevel[] GetLevels();
        void SetLevels(ObjectLevel[] levels);
    }

    /// <summary>
    /// The static data store keys its objects by string id in Objects and offers typed lookup,
    /// per-level lookup, type and subtype checks, and Reload from a url; TryGet reports a missing
    /// id through its bool.
    /// </summary>
    public interface IStaticStorage
    {
        StaticData StaticData { get; }
        System.Collections.Generic.Dictionary<string, BaseObject> Objects { get; }

        Resource[] GetInitResources();
        T Get<T>(string objectId) where T : BaseObject;
        bool TryGet<T>(string objectId, out T baseObject) where T : BaseObject;

        bool ObjectHasLevel(string objectId, int level);
        T GetObjectLevel<T>(string objectId, int level) where T : ObjectLevel;
        bool ContainsObjectWithId(string objecyId);
        bool IsObjectTypeOf(string objectId, Types.StaticTypes type);
        bool IsObjectSubtypeOf(string objectId, Types.StaticSubtypes subtype);
        void Reload(string url);

        PricePack GetChangeNicknamePrice();
    }

    /// <summary>
    /// Values start at 1, so a default SlotType of 0 matches neither Decor nor Character.
    /// </summary>
    [Serializable]
    public enum SlotType
    {
        Decor = 1,
        Character = 2
    }
}
