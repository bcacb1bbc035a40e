/*
 * A level's name, empty by default, and its number, -1 by default.
 */
namespace Assets.Match3.Scripts.DataManagers
{
    public class LevelHeader
    {
        public string name = string.Empty;
        public int number = -1;
    }
}
