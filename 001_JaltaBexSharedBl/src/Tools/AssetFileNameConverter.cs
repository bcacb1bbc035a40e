/*
 * Turns a file path under a root into a flat name by dropping the root and putting a backtick in
 * place of each directory separator. Decode swaps backticks back into separators.
 */
using System;
using System.IO;

namespace JaltaBex.Shared.Bl.Tools
{
    public static class AssetFileNameConverter
    {
        public const string Delimeter = "`";

        public static string Encode(string rootPath, string fullFilename)
        {
            if( !fullFilename.StartsWith( rootPath ) ) throw new Exception( string.Format( "File path {0} is not relative path of {1}", fullFilename, rootPath ) );

            // The +1 skips the separator after the root, so the root must not end with one. For
            // example, root /a and file /a/b/c.png give b`c.png.
            return fullFilename.Substring( rootPath.Length+1 ).Replace( Path.DirectorySeparatorChar.ToString(), Delimeter );
        }

        public static string Decode(string filename)
        {
            return Decode( filename, Path.DirectorySeparatorChar.ToString() );
        }

        public static string Decode(string filename, string directorySeparator )
        {
            return filename.Replace( Delimeter, directorySeparator );
        }
    }
}
