/*
 * Handles sign-in, sign-out and identity lookup for the web application using forms
 * authentication, the ASP.NET session and a remember-me cookie. A login checks a salted hash of
 * the password against the stored one, gives the person a fresh session GUID and saves it through
 * EmPeople. It then fills the session and roles cache and redirects. That GUID is also the
 * remember-me cookie value, so GetPersonId can fall back to finding the person by it, and
 * LogoutPerson clearing it stops the cookie from resolving. The PIN and password generators store
 * new credentials and return them, or null if storing fails.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using FenviTec.Common.System.String;
using FenviTec.Publisher.Common.Keys;
using FenviTec.Publisher.Common.Security;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Controllers
{
    public class Authentication
    {
        /// <summary>
        /// Name of the cookie holding the person's session GUID; CreateRememberMeCookie writes it
        /// and GetPersonIdFromRememberMeCookie reads it.
        /// </summary>
        private const string RememberMeCookieName = @"rememberMe";
        /// <summary>
        /// Reason for the last failed AuthenticatePerson call, exposed through ErrorMessage.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Builds a random numeric PIN with as many digits as the Pin_generator_byte_size setting
        /// gives, stores it on the person, and returns it, or null when SetPin reports failure.
        /// </summary>
        public string GetNewPin (PeoplePerson person)
        {
            Int32 pinSize;
            StringBuilder sb;
            byte[] buffer;
            EmPeople emPeople;

            pinSize = ConfigurationManager.AppSettings[@"Pin_generator_byte_size"].ToInt32 ();
            sb = new StringBuilder ();
            buffer = new byte[1];

            using (var rng = RandomNumberGenerator.Create ())
            {
                for (Int32 i = 0; i < pinSize; i++)
                {
                    // Bytes of 250 or more are drawn again so that 0..249 maps onto each digit
                    // exactly 25 times; e.g. 137 gives 7, while 253 is rejected rather than adding
                    // weight to digits 0 to 5.
                    do
                    {
                        rng.GetBytes (buffer);
                    } while (buffer[0] >= 250);

                    sb.Append (buffer[0] % 10);
                }
            }

            emPeople =
              new EmPeople
              {
                Person = person
              };

            return (!emPeople.SetPin(sb.ToString())) ? 
                    null : 
                    sb.ToString ();
        }

        /// <summary>
        /// Stores a newly generated password via SetPassword and returns the plain text, or null if
        /// storing fails.
        /// </summary>
        public string GetNewPassword (PeoplePerson person)
        {
            EmPeople emPeople;
            string password;

            emPeople = new EmPeople (person);
            password = GenerateNewPassword ();

            return (!emPeople.SetPassword (password)) ? null : password;
        }

        /// <summary>
        /// Lower-cases the result of Security.GetSeed for the size in Password_generator_byte_size;
        /// nothing is stored here.
        /// </summary>
        public static string GenerateNewPassword ()
        {
            Int32 passwordSize = ConfigurationManager.AppSettings[@"Password_generator_byte_size"].ToInt32 ();
            string password = Security.GetSeed(passwordSize).ToLower();

            return password;
        }

        /// <summary>
        /// On valid credentials counts the login, loads session data, sets a non-persistent forms
        /// cookie named by the person's ID and redirects; otherwise returns false with the reason
        /// in ErrorMessage.
        /// </summary>
        public bool LoginPerson (string username, string password, bool rememberMe, string nextUrl)
        {
            EmPeople emPeople;
            PeoplePerson person;

            person = AuthenticatePerson(username, password, rememberMe);

            if (person == null)return false;

            emPeople = new EmPeople (person);

            emPeople.IncrementNoTimesLoggedIn();
            UpdateSessionDetails (person);

            // Target order: the nextUrl argument, then the person's DefaultURL, then
            // FormsAuthentication.GetRedirectUrl, which uses the ReturnUrl query value or the
            // configured default page.
            if (string.IsNullOrEmpty (nextUrl))
            {
                nextUrl = person.DefaultURL;

                if (string.IsNullOrEmpty (nextUrl))
                {
                    var personId = person.ID;
                    nextUrl = FormsAuthentication.GetRedirectUrl (personId.ToString (), false);
                }
            }

            // Set the authentication cookie
            FormsAuthentication.SetAuthCookie(person.ID.ToString (), false);

            HttpContext.Current.Response.Redirect (nextUrl);

            return true;
        }

        /// <summary>
        /// Reloads the person and refreshes the session and roles cache; returns 0 when no person
        /// has that ID, otherwise the ID.
        /// </summary>
        public Int32 UpdatePersonInfo (Int32 personId)
        {
            EmPeople emPeople;
            PeoplePerson person;

            emPeople = new EmPeople();

            person =
                emPeople.SelectChildById(personId);

            if (person == null)
            {
                return 0;
            }

            UpdateSessionDetails (person);

            return person.ID;
        }

        /// <summary>
        /// Clears the stored session GUID so a remember-me cookie no longer matches anyone, expires
        /// the forms cookie a year in the past, empties and abandons the session, then signs out of
        /// forms authentication.
        /// </summary>
        public void LogoutPerson (Int32 personId)
        {
            EmPeople emPeople;
            PeoplePerson person;

            emPeople = new EmPeople ();

            person = emPeople.SelectChildById (personId);

            // An unknown ID skips the store update but still clears the browser-side state.
            if (person != null)
            {
                person.SessionGUID = null;
                emPeople.Update (person);
            }

            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Response != null &&
                    HttpContext.Current.Response.Cookies != null &&
                    HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName] != null
                    )
                {
                    HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Expires =
                        DateTime.UtcNow.AddYears (-1);
                }

                HttpContext.Current.Session.Clear ();
                HttpContext.Current.Session.Abandon ();
            }

            FormsAuthentication.SignOut ();
        }

        /// <summary>
        /// Reads the ID from an authenticated forms identity, whose name LoginPerson set to the
        /// numeric ID; otherwise uses the remember-me cookie, giving -1 when that also finds no
        /// one.
        /// </summary>
        public Int32 GetPersonId ()
        {
            Int32 personId;

            HttpContext context = HttpContext.Current;

            if ((context != null) &&
                (context.User != null) &&
                (context.User.Identity != null) &&
                context.User.Identity.IsAuthenticated &&
                (context.User.Identity is FormsIdentity) &&
                (context.User.Identity.Name != null))
            {
                personId = Convert.ToInt32 (context.User.Identity.Name);
            }
            else
            {
                personId = GetPersonIdFromRememberMeCookie ();
            }

            return personId;
        }

        /// <summary>
        /// Matches the cookie value against the SessionGUID stored at login; -1 means no cookie, an
        /// empty value or no matching person.
        /// </summary>
        private static Int32 GetPersonIdFromRememberMeCookie ()
        {
            Int32 personId;

            var context = HttpContext.Current;

            personId = -1;

            if (context.Request.Cookies[RememberMeCookieName] != null)
            {
                var requestCookie = context.Request.Cookies[RememberMeCookieName];

                if (requestCookie != null)
                {
                    var guid = context.Server.HtmlEncode(requestCookie.Value);

                    if (!string.IsNullOrEmpty (guid))
                    {
                        var emPeople = new EmPeople ();

                        var person =
                            emPeople.SelectPersonBySessionGuid(context.Server.HtmlEncode(guid));

                        if (person != null)
                        {
                            personId = person.ID;
                        }
                    }
                }
            }

            return personId;
        }

        /// <summary>
        /// Hashes the stored Seed prefixed to the given password with the algorithm named in
        /// Hash_Algorithm and compares the result with the stored Password. On a match the person
        /// gets a new session GUID, login time and remember-me flag, saved before returning;
        /// otherwise the result is null.
        /// </summary>
        private PeoplePerson AuthenticatePerson (string username, string password, bool rememberMe)
        {
            String hashedPassword;
            EmPeople emPeople;
            PeoplePerson person;

            emPeople = new EmPeople ();

            person =
                emPeople.SelectPersonByUsernameEmailMobile(username);

            if (person == null || password == null)
            {
                _errorMessage = emPeople.Message;
            }
            else
            {
                hashedPassword =
                    FormsAuthentication.HashPasswordForStoringInConfigFile(
                        person.Seed + password,
                        ConfigurationManager.AppSettings[@"Hash_Algorithm"]);

                if (hashedPassword == person.Password)
                {
                    // A new GUID each login replaces the earlier one, so an older remember-me
                    // cookie stops matching; it must be set before CreateRememberMeCookie copies
                    // it into the cookie.
                    person.SessionGUID = Guid.NewGuid().ToString();

                    if (rememberMe)
                    {
                        CreateRememberMeCookie(person);
                    }

                    person.RememberMe = rememberMe;
                    person.LastLoginDateTime = DateTime.UtcNow;

                    person = UpdateLoginData(person);
                }
                else
                {
                    person = null;
                    _errorMessage = "Password does not match.";
                }
            }

            return person;
        }

        /// <summary>
        /// Scopes the cookie to the person's RegisteredWebsite path and expires it at local
        /// midnight plus Cookie_persist_days; e.g. 30 set at 15:00 today expires at 00:00 thirty
        /// days from today.
        /// </summary>
        private static void CreateRememberMeCookie (PeoplePerson person)
        {
            Int32 cookiePersistTime;
            DateTime cookieExpiry;
            HttpContext httpContext;
            HttpCookie cookie;

            httpContext = HttpContext.Current;

            cookiePersistTime =
                Convert.ToInt16 (ConfigurationManager.AppSettings[@"Cookie_persist_days"]);

            cookieExpiry =
                DateTime.Now.Date.AddDays (cookiePersistTime);

            cookie =
                new HttpCookie (RememberMeCookieName)
                {
                    Path = person.RegisteredWebsite,
                    Value = person.SessionGUID,
                    Expires = cookieExpiry
                };

            httpContext.Response.Cookies.Add (cookie);
        }

        /// <summary>
        /// Issues an encrypted forms ticket named by the SessionGUID with Roles as user data.
        /// Without RememberMe it lasts Session_Timeout minutes from now and the cookie gets no
        /// Expires, making it a browser-session cookie; with RememberMe it lasts until local
        /// midnight plus Cookie_persist_days and the cookie carries that expiry.
        /// </summary>
        public void CreateAuthenticationCookie (PeoplePerson person)
        {
            DateTime expiry;
            Int32 sessionTimeOut;
            Int32 cookiePersistTime;
            Boolean isPersistent;
            FormsAuthenticationTicket authenticationTicket;
            String authenticationTicketEncrypted;
            HttpCookie cookie;

            isPersistent = false; 

            if (!person.RememberMe)
            {
                // Use session cookie
                sessionTimeOut =
                    ConfigurationManager.AppSettings[@"Session_Timeout"].ToInt32();

                expiry = DateTime.Now.AddMinutes (sessionTimeOut);
            }
            else
            {
                // Use persistent cookie
                cookiePersistTime =
                    ConfigurationManager.AppSettings[@"Cookie_persist_days"].ToInt32 ();

                expiry = DateTime.Now.Date.AddDays (cookiePersistTime);
                isPersistent = true;
            }


            // Remove existing authentication cookie
            HttpContext.Current.Response.Cookies.Remove (FormsAuthentication.FormsCookieName);

            // Create a new authentication ticket per profile
            FormsAuthentication.Initialize ();

            // The last argument is the ticket's cookie path: the forms cookie path joined with the
            // lower-cased website name.
            authenticationTicket =
                new FormsAuthenticationTicket (
                    1,
                    person.SessionGUID,
                    DateTime.Now,
                    expiry,
                    isPersistent,
                    person.Roles,
                    Path.Combine(FormsAuthentication.FormsCookiePath, person.RegisteredWebsite.ToLower())
                    );

            authenticationTicketEncrypted = FormsAuthentication.Encrypt (authenticationTicket);

            // create cookie-based authentication ticket
            cookie =
                new HttpCookie (FormsAuthentication.FormsCookieName, authenticationTicketEncrypted);

            if (authenticationTicket.IsPersistent)
            {
                cookie.Expires = authenticationTicket.Expiration;
            }

            HttpContext.Current.Response.Cookies.Add (cookie);
        }

        /// <summary>
        /// Copies profile fields into the session when one exists, and always caches the
        /// comma-split roles under RolesKey plus the ID (ID 42 gives RolesKey followed by 42) with
        /// a one-hour sliding expiry and no absolute one.
        /// </summary>
        private static void UpdateSessionDetails (PeoplePerson person)
        {
            var session =
                HttpContext.Current.Session;

            if (session != null)
            {
                session[SessionKeys.PersonNameKey] = person.Name;
                session[SessionKeys.PersonSurnameKey] = person.Surname;
                session[SessionKeys.OrganisationKey] = person.Organisation;
                session[SessionKeys.EmailKey] = person.Email;
                session[SessionKeys.WebsiteKey] = person.RegisteredWebsite;
                session[SessionKeys.NoTimesLoggedInKey] = person.NoTimesLoggedIn;
                session[SessionKeys.RolesKey] = person.Roles;
            }

            string rolesKey = SessionKeys.RolesKey + person.ID;

            HttpContext.Current.Cache.Insert (
                rolesKey,
                person.Roles.Split (','),
                null,
                DateTime.MaxValue,
                TimeSpan.FromHours (1),
                System.Web.Caching.CacheItemPriority.Normal,
                null);
        }

        /// <summary>
        /// Saves the person through a fresh EmPeople and returns the same instance.
        /// </summary>
        private static PeoplePerson UpdateLoginData (PeoplePerson person)
        {
            EmPeople emPeople;

            emPeople = new EmPeople ();
            emPeople.Update (person);

            return person;
        }

        // Public Properties

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }
    }
}
