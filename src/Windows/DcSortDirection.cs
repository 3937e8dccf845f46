/*
 * Holds the two sort direction names as string constants, so callers can share them instead of
 * repeating literals.
 */
namespace FenviTec.Publisher.WebUI.Windows
{
    // =========================================================================

    public struct DcSortDirection

    {
        public const string Ascending = "Ascending";
        public const string Descending = "Descending";
    }
}
