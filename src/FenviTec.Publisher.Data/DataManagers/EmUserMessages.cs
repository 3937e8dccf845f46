using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the UserMessages entity set: the texts of the site and its mails.
    /// </summary>
    public class EmUserMessages : EmBase<UserMessages, UserMessagesUserMessage>
    {
        private static readonly Regex PersonPlaceholder = new Regex(@"\{Person\.(\w+)\}");

        /// <summary>
        /// Returns the message stored under the key, or null.
        /// </summary>
        public UserMessagesUserMessage SelectChildByKey(string key)
        {
            return Load().Items.FirstOrDefault(m => m.Key == key);
        }

        /// <summary>
        /// Returns the text stored under the key with its placeholders filled for the person, or null.
        /// </summary>
        public string SelectPersonalisedMessageByKey(string key, PeoplePerson person)
        {
            UserMessagesUserMessage message = SelectChildByKey(key);
            return message == null ? null : ReplaceValues(message.Message, person);
        }

        /// <summary>
        /// Returns the mail template stored under the key with its placeholders filled for the person, or null.
        /// </summary>
        public string SelectPersonalisedTemplateMessageByKey(string key, PeoplePerson person)
        {
            return SelectPersonalisedMessageByKey(key, person);
        }

        /// <summary>
        /// Replaces {Person.X} by the person's field X, {Website.Name} by the domain name and
        /// {Organisation.Name} by the organisation name.
        /// </summary>
        public static string ReplaceValues(string text, PeoplePerson person)
        {
            if (text == null)
            {
                return null;
            }

            text = text.Replace("{Website.Name}", ConfigurationManager.AppSettings["Domain_Name"])
                       .Replace("{Organisation.Name}", ConfigurationManager.AppSettings["Organisation_Name"]);

            return PersonPlaceholder.Replace(text, match =>
            {
                PropertyInfo property = typeof(PeoplePerson).GetProperty(match.Groups[1].Value);
                return person == null || property == null ? match.Value : string.Concat(property.GetValue(person, null));
            });
        }
    }
}
