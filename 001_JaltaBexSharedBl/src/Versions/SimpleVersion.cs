/*
 * Parses dotted version strings into integer parts and compares them. A manager holds the current
 * client and server versions and the lowest client version accepted. SimpleVersion keeps the first
 * two parts, and Version adds the third and fourth by overriding Parse, which runs from the base
 * constructor. Comparisons look only at Major and Minor.
 */
using System;

namespace JaltaBex.Shared.Bl.Versions
{
    public class SimpleVersion
    {
        protected readonly string Version;
        protected string[] Parts;
        public int Major { get; private set; }
        public int Minor { get; private set; }

        public SimpleVersion( string version)
        {
            if (version == null) throw new ArgumentNullException("version");

            Version = version;
            Parse();
        }

        protected virtual void Parse()
        {
            // Empty segments are dropped, so "1..2" parses as 1.2. A part that is missing or not
            // an int becomes 0; for example, "2.x" gives 2.0.
            Parts = Version.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var length = Parts.Length;
            var buf = 0;
            if(length >= 1) int.TryParse( Parts[0], out buf );
            Major = buf;
            // buf is reset when Minor is absent; otherwise it would still hold Major.
            if (length >= 2) int.TryParse(Parts[1], out buf); else buf = 0;
            Minor = buf;
        }

        public static bool operator < (SimpleVersion version1, SimpleVersion version2)
        {
            if (version1.Major > version2.Major) return false;

            if( version1.Major == version2.Major && version1.Minor >= version2.Minor ) return false;
            
            return true;
        }

        public static bool operator > (SimpleVersion version1, SimpleVersion version2)
        {
            if (version1.Major < version2.Major) return false;

            if (version1.Major == version2.Major && version1.Minor <= version2.Minor) return false;

            return true;
        }

        public static bool operator >= (SimpleVersion version1, SimpleVersion version2)
        {
            if (version1.Major < version2.Major) return false;
            if (version1.Major == version2.Major && version1.Minor < version2.Minor) return false;
            return true;
        }

        public static bool operator <= (SimpleVersion version1, SimpleVersion version2)
        {
            if (version1.Major > version2.Major) return false;
            if (version1.Major == version2.Major && version1.Minor > version2.Minor) return false;
            return true;
        }

        public override string ToString()
        {
            return $"{Major}.{Minor}";
        }
    }


    public class Version : SimpleVersion
    {
        public Version( string version ) : base( version )
        {
        }

        public int Build { get; private set; }
        public int Revision { get; private set; }

        /// <summary>
        /// Runs inside the base constructor. The base Parse is called first so that Parts is filled
        /// before Build and Revision read it.
        /// </summary>
        protected override void Parse()
        {
            base.Parse();
            var length = Parts.Length;
            var buf = 0;
            if (length >= 3) int.TryParse(Parts[2], out buf);
            Build = buf;
            if (length >= 4) int.TryParse(Parts[3], out buf); else buf = 0;
            Revision = buf;
        }

        public override string ToString()
        {
            return $"{base.ToString()}.{Build}.{Revision}";
        }
    }

    public class VersionManager
    {
        /// <summary>
        /// These fields are static and writable, so InitServerVersion replaces ServerVersion for
        /// every reader.
        /// </summary>
        public static SimpleVersion ClientVersion = new SimpleVersion( "1.501" );
        public static SimpleVersion ClientMinSupportVersion = new SimpleVersion( "1.500" );
        public static Version ServerVersion = new Version("3.0.0.0");

        public static void InitServerVersion( string version)
        {
            ServerVersion = new Version( version );
        }

        public static bool IsClientVersionSupported(SimpleVersion version)
        {
            // For example, 1.499 is refused, while 1.500 and 2.0 are accepted.
            return version >= ClientMinSupportVersion;
        }
    }
}
