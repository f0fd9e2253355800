/*
 * Checks that Load gives all defaults for a file that does not exist, and that a file with one key
 * changes only that property.
 */
using System.IO;
using Xunit;

namespace PassManager.Tests
{
    public class SettingsStoreTests
    {
        [Fact]
        public void Load_ReadsFileKeysAndKeepsDefaultsForTheRest()
        {
            // A random name in the temp folder is almost surely absent, so Load takes its
            // missing-file branch.
            var missing = SettingsStore.Load(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Assert.Equal((16, true, true, "", false, true),
                (missing.GenLength, missing.GenUpper, missing.GenSymbol, missing.GenExcludeSymbols,
                 missing.GenExcludeConfusing, missing.GenRequireEachType));

            string path = Path.GetTempFileName();
            File.WriteAllText(path, "{\"GenLength\": 24}");
            var oneKey = SettingsStore.Load(path);
            File.Delete(path);

            // Only GenLength changes to 24; every other property matches the missing-file
            // defaults.
            Assert.Equal((24, true, true, "", false, true),
                (oneKey.GenLength, oneKey.GenUpper, oneKey.GenSymbol, oneKey.GenExcludeSymbols,
                 oneKey.GenExcludeConfusing, oneKey.GenRequireEachType));
        }
    }
}
