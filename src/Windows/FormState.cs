/*
 * Holds lower-case string constants naming form states; form windows assign them to their current
 * state, as the login window does with blank, error and saved.
 */
namespace FenviTec.Publisher.WebUI.Windows
{
    // =========================================================================

    public struct FormState

    {
        public const string Blank = "blank";
        public const string Clear = "clear";
        public const string Edit = "edit";
        public const string Error = "error";
        public const string Failed = "failed";
        public const string Saved = "saved";
    }
}
