namespace FenviTec.Common.System.String
{
    // Inside this namespace the names System and String refer to FenviTec.Common.System
    // and FenviTec.Common.System.String, so every framework type is written as global::System....

    /// <summary>
    /// Conversions of strings (query-string values, configuration settings, control state)
    /// to numbers and booleans that never throw.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Converts the value to an <see cref="int"/>.
        /// </summary>
        /// <param name="value">The text to convert; may be null or empty.</param>
        /// <returns>The number, or 0 when the value is null, empty or not an integer.</returns>
        public static int ToInt32(this string value)
        {
            int result;
            if (string.IsNullOrWhiteSpace(value) ||
                !int.TryParse(value.Trim(),
                              global::System.Globalization.NumberStyles.Integer,
                              global::System.Globalization.CultureInfo.InvariantCulture,
                              out result))
            {
                return 0;
            }
            return result;
        }

        /// <summary>
        /// Converts the value to a <see cref="double"/>, read with the current culture
        /// and, failing that, with the invariant culture.
        /// </summary>
        /// <param name="value">The text to convert; may be null or empty.</param>
        /// <returns>The number, or 0.0 when the value is null, empty or not a number.</returns>
        public static double ToDouble(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0.0;
            }

            const global::System.Globalization.NumberStyles styles =
                global::System.Globalization.NumberStyles.Float |
                global::System.Globalization.NumberStyles.AllowThousands;
            double result;
            var text = value.Trim();
            if (double.TryParse(text, styles, global::System.Globalization.CultureInfo.CurrentCulture, out result) ||
                double.TryParse(text, styles, global::System.Globalization.CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0.0;
        }

        /// <summary>
        /// Converts the value to a <see cref="bool"/> ("true" or "false", in any case).
        /// </summary>
        /// <param name="value">The text to convert; may be null or empty.</param>
        /// <returns>The boolean, or false when the value is null, empty or not a boolean.</returns>
        public static bool ToBoolean(this string value)
        {
            bool result;
            return !string.IsNullOrWhiteSpace(value) &&
                   bool.TryParse(value.Trim(), out result) &&
                   result;
        }
    }
}
