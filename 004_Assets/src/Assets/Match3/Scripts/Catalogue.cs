using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Utilities;

namespace Assets.Match3.Scripts
{
    /// <summary>
    /// Shared references of the match-3 scene; the scene's components register themselves in
    /// their Awake.
    /// </summary>
    public static class Catalogue
    {
        public const int MAX_FIELD_SIZE_X = 8;
        public const int MAX_FIELD_SIZE_Y = 12;

        /// <summary>
        /// Columns the field is scaled for, set by DisplayGrid from the level.
        /// </summary>
        public static int FIELD_SIZE_X = 8;

        public static Stage stage;
        public static EffectsHelper effectsHelper;
        public static ResourceHelper resourceHelper;
        public static SoundHelper soundHelper = new SoundHelper();
        public static SceneBounds bounds;
        public static bool test;
    }
}
