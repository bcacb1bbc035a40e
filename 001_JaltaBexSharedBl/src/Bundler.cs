/*
 * Packs a directory tree into one binary file and unpacks it again. The layout is an int32 file
 * count, then for each file an int32 path length, the ASCII path bytes, an int32 data length and
 * the data. Pack collects the files recursively and writes paths relative to the parent of the
 * source directory, with each separator stored as a backtick. Unpack reads the same layout, swaps
 * backticks for the local separator, and refuses any entry that would resolve outside the output
 * directory.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;


namespace JaltaBex.Shared.Bl
{
    public static class Bundler
    {
        public static void Pack(string sourceDirectory, string outputFile)
        {
            if (sourceDirectory == null)
                throw new ArgumentNullException("sourceDirectory");
            if (outputFile == null)
                throw new ArgumentNullException("outputFile");

            if (!Directory.Exists(sourceDirectory))
                throw new DirectoryNotFoundException(string.Format("Source {0} directory not exists", sourceDirectory));
            if (outputFile == null)
                throw new ArgumentException("Outputfile is null or empty");

            var files = GetDirectoryFiles(new DirectoryInfo(sourceDirectory));
            // The root is the parent directory, so every entry path starts with the source
            // directory's own name. For example, /data/assets/ui/a.png is stored as
            // "assets`ui`a.png".
            var packedFiles = PackFilesToByteArray(files, Directory.GetParent(sourceDirectory).FullName);
            var outputDirectory = Path.GetDirectoryName(outputFile);
            // When outputFile has no directory part, outputDirectory is empty and nothing is
            // created.
            if (!string.IsNullOrEmpty(outputDirectory) && !Directory.Exists(outputDirectory))
                Directory.CreateDirectory(outputDirectory);
            File.WriteAllBytes(outputFile, packedFiles);
        }
        private static byte[] PackFilesToByteArray(IEnumerable<FileInfo> files, string rootDirectory)
        {
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms))
                {
                    // The count is written first so Unpack knows how many entries to read.
                    bw.Write(files.Count());
                    foreach (var file in files)
                    {
                        // Adding 1 to the root length also drops the separator after the root.
                        var path = file.FullName.Substring(rootDirectory.Length + 1)
                            .Replace(Path.DirectorySeparatorChar, '`');
                        var pathBytes = Encoding.ASCII.GetBytes(path);
                        bw.Write(pathBytes.Length);
                        bw.Write(pathBytes);
                        // The cast cannot overflow, because GetDirectoryFiles already rejected
                        // files larger than int.MaxValue.
                        bw.Write((int)file.Length);
                        // Each file is read whole into memory, and the whole bundle is also built
                        // in memory before it is written.
                        bw.Write(File.ReadAllBytes(file.FullName));
                    }
                    return ms.ToArray();
                }
            }
        }
        private static IList<FileInfo> GetDirectoryFiles(DirectoryInfo sourceDirectory)
        {
            var files = new List<FileInfo>();
            foreach (var file in sourceDirectory.GetFiles())
            {
                // Paths are encoded as ASCII, so any char above 127 is rejected. The check covers
                // the full path, including the directories above the root.
                if (file.FullName.Any(x => x > 127))
                    throw new Exception(string.Format("{0} contains invalid characters", file.FullName));
                // This limit matches the int32 length field in the bundle format.
                if (file.Length > int.MaxValue)
                    throw new NotSupportedException("Files with size more than 1.7GB is not supported");
                
                files.Add(file);
            }
            // A directory's own files are added before the files of its subdirectories, in
            // depth-first order.
            foreach (var childDirectory in sourceDirectory.GetDirectories())
            {
                files.AddRange(GetDirectoryFiles(childDirectory));
            }
            return files;
        }
        public static void Unpack(string sourceFile, string outputDirectory)
        {
            if (sourceFile == null)
                throw new ArgumentNullException("sourceFile");
            if (outputDirectory == null)
                throw new ArgumentNullException("outputDirectory");
            if (!File.Exists(sourceFile))
                throw new FileNotFoundException(string.Format("Source file {0} not found", sourceFile));
            if (!Directory.Exists(outputDirectory))
                Directory.CreateDirectory(outputDirectory);

            var rootPath = Path.GetFullPath(outputDirectory);
            // The trailing separator keeps the prefix check below from accepting a sibling
            // directory such as /out2 when the root is /out.
            if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                rootPath += Path.DirectorySeparatorChar;

            using (var ms = new MemoryStream(File.ReadAllBytes(sourceFile)))
            {
                using (var br = new BinaryReader(ms))
                {
                    var filesCount = br.ReadInt32();
                    for (var i = 0; i < filesCount; i++)
                    {
                        var pathDataLength = br.ReadInt32();
                        var pathData = br.ReadBytes(pathDataLength);
                        var path = Encoding.ASCII.GetString(pathData).Replace('`', Path.DirectorySeparatorChar);

                        var dataLength = br.ReadInt32();
                        var data = br.ReadBytes(dataLength);

                        // GetFullPath resolves ".." segments, so a path such as "..`x" ends up
                        // outside rootPath and throws. Entries written before that point stay on
                        // disk.
                        var outputPath = Path.GetFullPath(Path.Combine(rootPath, path));
                        if (!outputPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                            throw new Exception(string.Format("{0} is outside of output directory", path));
                        var outputPathDirectory = Path.GetDirectoryName(outputPath);
                        if (!Directory.Exists(outputPathDirectory))
                            Directory.CreateDirectory(outputPathDirectory);

                        File.WriteAllBytes(outputPath, data);
                    }
                }
            }
        }
    }
}
