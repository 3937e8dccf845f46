using FenviTec.Common.UI.Security;

namespace FenviTec.Publisher.Common.Security
{
    /// <summary>
    /// Security helpers of the publisher.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Returns a random seed of the given length, used for password seeds and new passwords.
        /// </summary>
        public static string GetSeed(int length)
        {
            return Seed.GetSeed(length);
        }
    }
}
