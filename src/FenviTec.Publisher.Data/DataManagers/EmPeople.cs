using System;
using System.Configuration;
using System.Linq;
using System.Web.Security;
using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the People entity set: people, their passwords, pins and sessions.
    /// </summary>
    public class EmPeople : EmBase<People, PeoplePerson>
    {
        #region Constants

        private const int SeedLength = 16;
        private const string DefaultRoles = "Member";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the manager of the People entity set.
        /// </summary>
        public EmPeople()
        {
            // Both names describe a person, and people are listed by Name.
            TextFieldNames = "Name,Surname";
            OrdinalFieldName = "Name";
        }

        /// <summary>
        /// Creates the manager for the given person.
        /// </summary>
        public EmPeople(PeoplePerson person) : this()
        {
            Person = person;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the person that the password, pin and login calls act on.</summary>
        public PeoplePerson Person { get; set; }

        #endregion

        #region Select

        /// <summary>
        /// Returns the person with the given ID and makes it the manager's person.
        /// </summary>
        public override PeoplePerson SelectChildById(int id)
        {
            // Every lookup by ID, including the one inside Update(oldchild, child), makes the
            // found person, or null, the current Person.
            Person = base.SelectChildById(id);
            return Person;
        }

        public PeoplePerson SelectPersonById(int id)
        {
            return SelectChildById(id);
        }

        public PeoplePerson SelectPersonBySessionGuid(string sessionGuid)
        {
            return Load().Items.FirstOrDefault(p => p.SessionGUID == sessionGuid);
        }

        /// <summary>
        /// Returns the person whose username, e-mail address or mobile number is the given one, or null and a Message.
        /// </summary>
        public PeoplePerson SelectPersonByUsernameEmailMobile(string usernameEmailMobile)
        {
            // The first row in file order that matches on username, e-mail or mobile number wins.
            // Empty stored values never match.
            Person = Load().Items.FirstOrDefault(
                p => IsSame(p.Username, usernameEmailMobile) || IsSame(p.Email, usernameEmailMobile) || IsSame(p.MobileNo, usernameEmailMobile));
            if (Person == null)
            {
                Message = "Username not found.";
            }

            return Person;
        }

        #endregion

        #region Insert and Update

        /// <summary>
        /// Stores a new person with a seed and the hashed password; refuses a username that is taken.
        /// </summary>
        public int InsertPerson(PeoplePerson person, string password)
        {
            // The person's own ID is left out of the check, so updating a person's other details
            // passes.
            if (IsUsernameTaken(person))
            {
                return 0;
            }

            // The seed must be set before hashing, because the hash covers the seed followed by
            // the password.
            person.Seed = Common.Security.Security.GetSeed(SeedLength);
            person.Password = HashPassword(person.Seed, password);
            person.RegisteredDateTime = DateTime.UtcNow;
            // Roles and website get defaults only when null, so an empty string is kept.
            person.Roles = person.Roles ?? DefaultRoles;
            person.RegisteredWebsite = person.RegisteredWebsite ?? "/";
            Person = person;
            return Insert(person);
        }

        /// <summary>
        /// Stores the person's details, and the new password when one is given; refuses a username that another person has.
        /// </summary>
        public int UpdatePerson(PeoplePerson person, string password)
        {
            if (IsUsernameTaken(person))
            {
                return 0;
            }

            // With no password the person's Password is saved as the caller holds it.
            if (!string.IsNullOrEmpty(password))
            {
                person.Password = HashPassword(person.Seed, password);
            }

            Person = person;
            return Update(person);
        }

        /// <summary>
        /// Tells whether another person has the person's username, and says so in the Message.
        /// </summary>
        private bool IsUsernameTaken(PeoplePerson person)
        {
            if (!Load().Items.Any(p => p.ID != person.ID && IsSame(p.Username, person.Username)))
            {
                return false;
            }

            Message = "The username is already taken.";
            return true;
        }

        public void IncrementNoTimesLoggedIn()
        {
            // Person must be set first, for example by a select; the whole person is then written
            // back.
            Person.NoTimesLoggedIn++;
            Update(Person);
        }

        #endregion

        #region Passwords and Pins

        /// <summary>
        /// Stores the person's new password, hashed with the person's seed.
        /// </summary>
        public bool SetPassword(string password)
        {
            Person.Password = HashPassword(Person.Seed, password);
            return Update(Person) > 0;
        }

        /// <summary>
        /// Stores the person's new password when the old one matches.
        /// </summary>
        public bool SetPasswordCheckOld(string oldPassword, string password)
        {
            // The old password is checked by hashing it with the stored seed and comparing the
            // hash strings.
            if (HashPassword(Person.Seed, oldPassword) != Person.Password)
            {
                Message = "The old password does not match.";
                return false;
            }

            return SetPassword(password);
        }

        public bool SetPin(string pin)
        {
            Person.Pin = pin;
            return Update(Person) > 0;
        }

        /// <summary>
        /// Hashes the seed and the password as Authentication checks it.
        /// </summary>
        public static string HashPassword(string seed, string password)
        {
            // The algorithm is read from the Hash_Algorithm setting, so changing it stops stored
            // hashes from matching. A null password hashes like an empty one.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(
                seed + (password ?? string.Empty),
                ConfigurationManager.AppSettings["Hash_Algorithm"]);
        }

        private static bool IsSame(string value, string other)
        {
            return !string.IsNullOrEmpty(value) && string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
