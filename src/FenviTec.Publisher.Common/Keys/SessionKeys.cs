namespace FenviTec.Publisher.Common.Keys
{
    /// <summary>
    /// The keys under which the site keeps values in the session and the cache.
    /// </summary>
    public static class SessionKeys
    {
        /// <summary>The captcha text of the session.</summary>
        public const string Captcha = "Captcha";

        /// <summary>Whether the browser runs javascript.</summary>
        public const string Javascript = "Javascript";

        /// <summary>The logged in person's name.</summary>
        public const string PersonNameKey = "PersonName";

        /// <summary>The logged in person's surname.</summary>
        public const string PersonSurnameKey = "PersonSurname";

        /// <summary>The logged in person's organisation.</summary>
        public const string OrganisationKey = "Organisation";

        /// <summary>The logged in person's e-mail address.</summary>
        public const string EmailKey = "Email";

        /// <summary>The website the logged in person registered on.</summary>
        public const string WebsiteKey = "Website";

        /// <summary>How many times the logged in person has logged in.</summary>
        public const string NoTimesLoggedInKey = "NoTimesLoggedIn";

        /// <summary>The roles of the logged in person; in the cache followed by the person's ID.</summary>
        public const string RolesKey = "roles";
    }
}
