namespace com.SollaTo.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;

    public static class RandomUtil
    {
        private const string AlphaNumericCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        public static string AlphaNumeric(int length)
        {
            // count is the alphabet size, 62. The int Range excludes it, so every index is valid.
            return AlphaNumeric(length, count => UnityEngine.Random.Range(0, count));
        }

        /// <summary>
        /// AlphaNumeric from a cryptographic generator.
        /// </summary>
        public static string AlphaNumericCrypto(int length)
        {
            // GetInt32 also excludes its bound, giving 0 to 61.
            return AlphaNumeric(length, RandomNumberGenerator.GetInt32);
        }

        /// <summary>
        /// Random chunk sizes from minChunk to maxChunk adding up to total; the last is cut to what remains.
        /// </summary>
        public static IEnumerable<int> SumSplit(this int total, int minChunk, int maxChunk)
        {
            while (total > 0)
            {
                // maxChunk + 1 makes maxChunk reachable. Example: total 10 with chunks 4..6 may
                // give 6, then 4. A chunk of 0 or less never lowers total, so minChunk must be at
                // least 1.
                var chunk = System.Math.Min(UnityEngine.Random.Range(minChunk, maxChunk + 1), total);
                total -= chunk;
                yield return chunk;
            }
        }

        private static string AlphaNumeric(int length, Func<int, int> randomIndex)
        {
            // A negative length throws here.
            var characters = new char[length];
            for (var i = 0; i < length; i++)
                characters[i] = AlphaNumericCharacters[randomIndex(AlphaNumericCharacters.Length)];
            return new string(characters);
        }
    }
}
