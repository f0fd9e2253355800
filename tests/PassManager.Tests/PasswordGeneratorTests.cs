/*
 * Tests PasswordGenerator.Generate and GetSymbols by repeating each random draw many times and
 * checking length, allowed characters, symbol count and required character types. The first test
 * loads a SettingsStore from a temporary JSON file and passes its values to Generate, so settings
 * from the file reach the generator.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PassManager.Tests
{
    public class PasswordGeneratorTests
    {
        /// <summary>
        /// These are the symbols GetSymbols is expected to return when nothing is excluded;
        /// SymbolCount counts the characters of a password that belong to this set.
        /// </summary>
        private const string AllSymbols = "!@#$%^&*()-_=+";
        /// <summary>
        /// Number of repetitions per randomized test, so that a wrong character that appears only
        /// rarely still has many chances to show up.
        /// </summary>
        private const int Draws = 300;

        private static int SymbolCount(string password) => password.Count(c => AllSymbols.IndexOf(c) >= 0);

        [Fact]
        public void Generate_WithSettingsFromFile_HasLengthAskedAndOnlyAllowedCharacters()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "{\"GenExcludeSymbols\": \"#$%\", \"GenExcludeConfusing\": true}");
            var s = SettingsStore.Load(path);
            File.Delete(path);

            // Lower case, upper case and digits without the look-alikes 0, O, 1, l and I, plus the
            // symbols without #, $ and %. The keys the file leaves out keep their defaults, so
            // upper case and symbols stay on and the length is 16.
            string allowed = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789!@^&*()-_=+";
            for (int i = 0; i < Draws; i++)
            {
                string password = PasswordGenerator.Generate(s.GenLength, s.GenUpper, s.GenSymbol,
                    s.GenExcludeSymbols, s.GenExcludeConfusing, s.GenRequireEachType);
                Assert.Equal(16, password.Length);
                Assert.All(password, c => Assert.Contains(c, allowed));
            }
        }

        [Fact]
        public void GetSymbols_DropsExactlyTheExcludedOnes()
        {
            // Only the listed characters are dropped, and the rest keep their order.
            Assert.Equal("!@%^&*()-_=+", PasswordGenerator.GetSymbols("#$"));
            Assert.Equal(AllSymbols, PasswordGenerator.GetSymbols(""));
            // Null is treated the same as an empty exclusion list.
            Assert.Equal(AllSymbols, PasswordGenerator.GetSymbols(null));
        }

        [Fact]
        public void SymbolCount_IsAtLeastTwoAndAtMostTwentyPercent()
        {
            // Marks which symbol counts appeared at length 20; indexes 0 to 20 cover every
            // possible count.
            var countsAt20 = new bool[21];
            for (int i = 0; i < Draws; i++)
            {
                Assert.Equal(2, SymbolCount(PasswordGenerator.Generate(8, true, true, "", false, true)));
                countsAt20[SymbolCount(PasswordGenerator.Generate(20, true, true, "", false, true))] = true;
            }
            // At length 20, the counts seen must be exactly 2, 3 and 4, which is at least two and
            // at most 20 percent of 20. Each of these counts must also turn up within 300 draws.
            Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, 21).Where(n => countsAt20[n]));
        }

        [Fact]
        public void Symbols_OffOrAllExcludedGiveNone_AndAnExcludedOneNeverAppears()
        {
            for (int i = 0; i < Draws; i++)
            {
                Assert.Equal(0, SymbolCount(PasswordGenerator.Generate(20, true, false, "", false, true)));
                // With symbols on but every symbol excluded, the password still reaches full
                // length from letters and digits.
                string allExcluded = PasswordGenerator.Generate(20, true, true, AllSymbols, false, true);
                Assert.Equal(0, SymbolCount(allExcluded));
                Assert.Equal(20, allExcluded.Length);
                Assert.DoesNotContain('!', PasswordGenerator.Generate(20, true, true, "!", false, true));
            }
        }

        [Fact]
        public void ExcludeConfusing_RemovesLookAlikesFromEveryGroup()
        {
            for (int i = 0; i < Draws; i++)
            {
                string password = PasswordGenerator.Generate(64, true, true, "", true, true);
                Assert.Equal(-1, password.IndexOfAny("0O1lI".ToCharArray()));
            }
        }

        [Fact]
        public void RequireEach_GivesLowerAndDigitAndCapitalOnlyWhenOn()
        {
            for (int i = 0; i < Draws; i++)
            {
                // At length 4, requiring each type must place at least one lower case letter, one
                // digit and one upper case letter.
                string withUpper = PasswordGenerator.Generate(4, true, false, "", false, true);
                Assert.Contains(withUpper, char.IsLower);
                Assert.Contains(withUpper, char.IsDigit);
                Assert.Contains(withUpper, char.IsUpper);

                string noUpper = PasswordGenerator.Generate(4, false, false, "", false, true);
                Assert.Contains(noUpper, char.IsLower);
                Assert.Contains(noUpper, char.IsDigit);
                Assert.DoesNotContain(noUpper, char.IsUpper);
            }
        }
    }
}
