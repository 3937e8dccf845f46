namespace FenviTec.Publisher.Common.Keys
{
    /// <summary>
    /// The keys of the form validations; a validator named &lt;Key&gt;RegExpVal or a
    /// drop down named &lt;Key&gt;Field takes the validation stored under the field's name.
    /// </summary>
    public static class FormValidationKeys
    {
        public static readonly string Title = "Title";
        public static readonly string DateDay = "DateDay";
        public static readonly string DateMonth = "DateMonth";
        public static readonly string Name = "Name";
        public static readonly string Surname = "Surname";
        public static readonly string Org = "Org";
        public static readonly string Email = "Email";
        public static readonly string MobileNo = "MobileNo";
        public static readonly string Username = "Username";
        public static readonly string Pass = "Pass";
        public static readonly string PostalCode = "PostalCode";
        public static readonly string TelNo = "TelNo";
        public static readonly string SortCode = "SortCode";
        public static readonly string AccountNo = "AccountNo";
        public static readonly string Subject = "Subject";
    }
}
