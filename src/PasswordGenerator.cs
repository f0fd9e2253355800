/*
 * Builds a random password from lowercase letters and digits, plus uppercase letters if asked,
 * with optional look-alike characters removed. When symbols are enabled and any remain after
 * exclusion, a random number of them is added. The characters are then shuffled, and every random
 * pick goes through RandomInt over one shared cryptographic generator.
 */
using System;
using System.Linq;
using System.Text;

namespace PassManager
{
    public static class PasswordGenerator
    {
        private const string SymbolPool = "!@#$%^&*()-_=+";
        private const int MinSymbols = 2;            // 특수문자 사용 시 최소 2개
        private const int MaxSymbolPercent = 20;      // 비율 20% 초과 금지

        private const string Confusing = "0O1lI";

        // 사용자 제외 목록을 반영한 "실제 후보" 특수문자만 반환
        public static string GetSymbols(string excludeSymbols)
        {
            // A null or empty exclusion list keeps the whole pool. Excluding every symbol returns
            // an empty string, and Generate then turns symbols off.
            if (string.IsNullOrEmpty(excludeSymbols)) return SymbolPool;
            var sb = new StringBuilder();
            foreach (var c in SymbolPool)
                if (excludeSymbols.IndexOf(c) < 0) sb.Append(c);
            return sb.ToString();
        }

        public static string Generate(int length, bool useUpper, bool useSymbols,
            string excludeSymbols, bool excludeConfusing, bool requireEach)
        {
            string lower = Filter("abcdefghijklmnopqrstuvwxyz", excludeConfusing);
            string upper = Filter("ABCDEFGHIJKLMNOPQRSTUVWXYZ", excludeConfusing);
            string digits = Filter("0123456789", excludeConfusing);
            string symbols = GetSymbols(excludeSymbols);

            var groups = new System.Collections.Generic.List<string> { lower, digits };
            if (useUpper) groups.Add(upper);

            // 사용자가 제외해서 특수문자 후보가 비면 특수문자 사용 안 함
            bool symbolsActive = useSymbols && symbols.Length > 0;

            var pool = new StringBuilder();
            foreach (var g in groups) pool.Append(g);
            int symbolCount = 0;
            if (symbolsActive)
            {
                // The symbol count runs from MinSymbols to about 20 percent of the length. For
                // length 20, maxAllowed is 4 and the count is 2 to 4. For length 8, 8*20/100 is 1,
                // so Max raises it to 2 and the count is exactly 2.
                int maxAllowed = Math.Max(MinSymbols, length * MaxSymbolPercent / 100);
                symbolCount = MinSymbols + RandomInt(maxAllowed - MinSymbols + 1);
            }

            var chars = new System.Collections.Generic.List<char>();
            if (requireEach)
            {
                // One character from each group is added (lowercase, digits and uppercase if
                // chosen), while symbols are counted separately.
                foreach (var g in groups) chars.Add(g[RandomInt(g.Length)]);
            }
            // Non-symbol slots are filled from the combined pool until only symbolCount places
            // remain.
            while (chars.Count < length - symbolCount)
                chars.Add(pool[RandomInt(pool.Length)]);
            for (int i = 0; i < symbolCount; i++) chars.Add(symbols[RandomInt(symbols.Length)]);

            // 셔플
            for (int i = chars.Count - 1; i > 0; i--)
            {
                // A Fisher–Yates shuffle, so the required characters and the appended symbols
                // don't stay at fixed positions.
                int j = RandomInt(i + 1);
                (chars[i], chars[j]) = (chars[j], chars[i]);
            }
            return new string(chars.ToArray());
        }

        private static string Filter(string source, bool exclude)
        {
            if (!exclude) return source;
            var sb = new StringBuilder();
            foreach (var c in source) if (Confusing.IndexOf(c) < 0) sb.Append(c);
            return sb.ToString();
        }

        // 재사용되는 정적 인스턴스 (매번 Create 하지 않음)
        private static readonly System.Security.Cryptography.RandomNumberGenerator Rng =
            System.Security.Cryptography.RandomNumberGenerator.Create();

        // 편향 없는 난수 (rejection sampling)
        private static int RandomInt(int max)
        {
            uint um = (uint)max;
            // Values at or above limit are rejected so each remainder is equally likely. For um
            // 10, uint.MaxValue % 10 is 5, so 4294967290 through 4294967295 are drawn again.
            uint limit = uint.MaxValue - (uint.MaxValue % um);
            var buf = new byte[4];
            uint v;
            do { Rng.GetBytes(buf); v = BitConverter.ToUInt32(buf, 0); } while (v >= limit);
            return (int)(v % um);
        }
    }
}
