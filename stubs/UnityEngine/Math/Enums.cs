// Stand-in for Unity's engine plain enums (KeyCode, LogType, SystemLanguage, ...), with Unity's documented values.
namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's key codes is declared, each with Unity's number. The other enums
    /// here are likewise partial.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Delete = 127, Escape = 27, Plus = 43, Minus = 45,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, BackQuote = 96,
        R = 114, T = 116, V = 118,
        Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, KeypadMinus = 269, KeypadPlus = 270,
        RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    // Same names and order as the shared data's language list, which is cast to it.
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureFormat { RGB24 = 3 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public enum SpriteTileMode { Continuous = 0, Adaptive = 1 }

    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [System.Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
