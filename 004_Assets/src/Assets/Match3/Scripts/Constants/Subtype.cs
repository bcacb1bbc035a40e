namespace Assets.Match3.Scripts.Constants
{
    /// <summary>
    /// Named subtype numbers of the item definitions (StaticObject.subtypes); TYPE_ITEM is a
    /// StaticObject.type value.
    /// </summary>
    public class Subtype
    {
        public const int TYPE_ITEM = 2;

        public const int FINISHER_RECEIVER = 5;
        public const int DROP = 20;
        public const int TARGET = 26;
        public const int EXPANDER = 37;
        public const int STEPS = 43;
        public const int TIME = 44;
        public const int COIND = 45;
        public const int DESTROYER_DESTROYER = 46;
    }

    /// <summary>
    /// StaticObject.direction values.
    /// </summary>
    public class Direction
    {
        public const int TOP = 0;
    }

    /// <summary>
    /// Animation types passed to DisplayCell.animate by Cell.crack.
    /// </summary>
    public class ItemEffect
    {
        public const int CRACK = 0;
        public const int EXPLODE = 1;
        public const int CREATE_BOMB = 2;
        public const int IN_LINE = 3;
        public const int EXPLODE_BY_BOMB = 4;
        public const int EXPLODE_BY_RADIO_COMMUNICATOR = 5;
        public const int OUT_LINE = 6;
        public const int COLLECT = 7;
        public const int SUPERBOMBEXPLOSION = 8;
    }
}
