/*
 * Groups form command names as string members.
 */
namespace FenviTec.Publisher.WebUI.Windows
{
    public struct FormCommand
    {
        public const string Cancel = "Cancel";
        public const string Edit = "Edit";
        public const string Exit = "Exit";
        public const string Link = "Link";
        public const string Next = "Next";
        public const string New = "New";
        public const string Previous = "Previous";
        public const string Select = "Select";
        /// <summary>
        /// These four are static fields rather than constants, so they can't be switch case labels
        /// and can be reassigned.
        /// </summary>
        public static string Insert = "Insert";
        public static string Page = "Page";
        public static string Sort = "Sort";
        public static string Update = "Update";
    }
}
