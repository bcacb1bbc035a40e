/*
 * String names of resource types; each value equals its constant name.
 */
namespace JaltaBex.Shared.StaticData.Types
{
    public class ResourcesTypes
    {
        public const string Gold = "Gold";
        public const string Gp = "Gp";
        public const string Crystal = "Crystal";
        public const string CGp = "CGp";
    }
}
