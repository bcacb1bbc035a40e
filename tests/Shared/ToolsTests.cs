/*
 * Unit tests cover shared helpers: a bundler round trip through a scratch directory, version
 * parsing and ordering with a client support cutoff, tolerant float comparison, and time-span
 * formatting. Only the bundler test touches the file system, and it deletes its directory whether
 * or not the assertions pass.
 */
using System;
using System.IO;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Bl.Versions;
using Xunit;
using Version = JaltaBex.Shared.Bl.Versions.Version;

namespace JaltaBex.Tests.Shared
{
    public class ToolsTests
    {
        [Fact]
        public void Bundler_packs_and_unpacks_a_directory_tree()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own folder.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(Path.Combine(root, "src", "sub"));
                File.WriteAllText(Path.Combine(root, "src", "a.txt"), "alpha");
                File.WriteAllText(Path.Combine(root, "src", "sub", "b.txt"), "beta");

                // The "out" folder is never created here, so Pack must create the bundle's parent
                // folder.
                Bundler.Pack(Path.Combine(root, "src"), Path.Combine(root, "out", "bundle.bin"));
                Bundler.Unpack(Path.Combine(root, "out", "bundle.bin"), Path.Combine(root, "dst"));

                // The extracted paths start with "src", so the bundle keeps the packed folder's
                // own name, not just its contents.
                Assert.Equal("alpha", File.ReadAllText(Path.Combine(root, "dst", "src", "a.txt")));
                Assert.Equal("beta", File.ReadAllText(Path.Combine(root, "dst", "src", "sub", "b.txt")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SimpleVersion_parses_missing_parts_as_zero_and_compares()
        {
            Assert.Equal("2.0", new SimpleVersion("2").ToString());
            Assert.Equal("1.2.3.0", new Version("1.2.3").ToString());
            // This checks that parts compare as numbers: 501 is greater than 500.
            Assert.True(new SimpleVersion("1.501") > new SimpleVersion("1.500"));
            Assert.True(new SimpleVersion("1.9") < new SimpleVersion("2.0"));
            // Together with the next line, this pins 1.500 as the lowest accepted client version.
            Assert.False(VersionManager.IsClientVersionSupported(new SimpleVersion("1.499")));
            Assert.True(VersionManager.IsClientVersionSupported(new SimpleVersion("1.500")));
        }

        [Fact]
        public void QuiteEquals_ignores_float_rounding_but_not_real_differences()
        {
            // The float product 1.1f × 3f is not exactly 3.3f, but QuiteEquals should still treat
            // them as equal.
            Assert.True((1.1f * 3f).QuiteEquals(3.3f));
            Assert.False(3.3f.QuiteEquals(3.31f));
        }

        [Fact]
        public void TimeSpan_formats_as_a_time_of_day()
        {
            Assert.Equal("01:30:05", DateTimeExtensions.ToString(new TimeSpan(1, 30, 5), "HH:mm:ss"));
        }
    }
}
