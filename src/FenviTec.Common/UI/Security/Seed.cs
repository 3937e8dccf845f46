using System;
using System.Security.Cryptography;
using System.Text;

namespace FenviTec.Common.UI.Security
{
    /// <summary>
    /// Makes random seeds: captcha texts and passwords.
    /// </summary>
    public static class Seed
    {
        // Letters and digits, without those easily taken for one another (0 O o, 1 I l).
        private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";

        /// <summary>
        /// Returns a random alphanumeric string, drawn with a cryptographic random number generator.
        /// </summary>
        /// <param name="length">The number of characters.</param>
        /// <returns>The string; empty when <paramref name="length"/> is 0.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is negative.</exception>
        public static string GetSeed(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length, "The length cannot be negative.");
            }

            // Bytes at or above this limit are dropped so that every character is equally likely.
            var limit = 256 - (256 % Characters.Length);
            var result = new StringBuilder(length);
            var buffer = new byte[length + 16];
            using (var rng = RandomNumberGenerator.Create())
            {
                while (result.Length < length)
                {
                    rng.GetBytes(buffer);
                    foreach (var b in buffer)
                    {
                        if (b < limit && result.Length < length)
                        {
                            result.Append(Characters[b % Characters.Length]);
                        }
                    }
                }
            }
            return result.ToString();
        }
    }
}
