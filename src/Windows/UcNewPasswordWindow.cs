/*
 * Resets a user's password on request and emails the new one. SubmitClick looks up the user by the
 * entered name, email or mobile, gets a new password from Authentication and sends it through
 * SendNewPassword. SendNewPassword uses stored personalised messages and falls back to a built-in
 * text body. The form ends in the Saved state only when every step succeeds; otherwise it stays in
 * Error.
 */
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcNewPasswordWindow :
        UcFormWindow
    {
        public TextBox UsernameField { get; set; }
        private readonly EmUserMessages _messageEntityManager;

        public UcNewPasswordWindow()
        {
            _messageEntityManager = new EmUserMessages();
        }

        public override void SubmitClick(object sender,
                                         System.EventArgs e)
        {
            // The state starts as Error and is raised to Saved only after the email is sent, so
            // any failed step leaves Error in place. If the page fails validation, the method
            // returns before SetFormState runs.
            CurrentFormState = FormState.Error;
            if (!UcPage.IsValid)
            {
                return;
            }
            var emPeople = new EmPeople();
            // The entered text is HTML-encoded before the lookup, so the search uses the encoded
            // form.
            var username = HttpContext.Current.Server.HtmlEncode(UsernameField.Text);
            var person =
                emPeople.SelectPersonByUsernameEmailMobile(username);
            var authentication = new Authentication();
            if (person != null &&
                person.ID > 0)
            {
                var password = authentication.
                                    GetNewPassword(person);
                if (!string.IsNullOrEmpty(password))
                {
                    if (SendNewPassword(person, password))
                    {
                        CurrentFormState = FormState.Saved;

                        // With NewPassword_Redirect set to 5, a notice is appended to the saved
                        // content and a REFRESH header of 5;URL= followed by NextUrl is sent.
                        if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["NewPassword_Redirect"]))
                        {
                            var redirectMessage = new StringBuilder();
                            redirectMessage.AppendFormat("<p />You will be redirected in {0} seconds.", ConfigurationManager.AppSettings["NewPassword_Redirect"]);
                            SavedContent += redirectMessage.ToString();

                            var redirectValue = string.Format("{0};URL={1}",
                                ConfigurationManager.AppSettings["NewPassword_Redirect"], NextUrl);
                            HttpContext.Current.Response.AddHeader("REFRESH", redirectValue);
                        }
                    }
                }
            }
            SetFormState();
        }

        private bool SendNewPassword(PeoplePerson person, string password)
        {
            var domainName = ConfigurationManager.AppSettings["Domain_Name"];
            var subject = _messageEntityManager.SelectPersonalisedMessageByKey("NewPasswordEmailSubject", person);
            // Stored personalised messages take precedence. The subject falls back to one naming
            // the domain, and the body falls back to the built-in text.
            if (string.IsNullOrEmpty(subject))
                subject = "New password for " + domainName;
            var bodyText = _messageEntityManager.SelectPersonalisedMessageByKey("NewPasswordEmailText", person);
            if (string.IsNullOrEmpty(bodyText))
                bodyText = GetDefaultNewPasswordEmail(person, password);
            // Fills the placeholder in a stored body; the built-in body already has it filled.
            bodyText = bodyText.Replace("{Password}", password);
            // The plain body and an HTML body from the template are sent together. The HTML part
            // is not checked, so it may be null or empty.
            var email = new Email(null,
                                  person.Email,
                                  subject,
                                  bodyText,
                                  GetHtmlNewPasswordEmail(person, password));
            if (email.Send())
            {
                return true;
            }
            // On failure, the email's error text becomes the form's error content and the form
            // stays in Error.
            ErrorContent = email.Error;
            return false;
        }

        private string GetHtmlNewPasswordEmail(PeoplePerson person, string password)
        {
            var emailText = _messageEntityManager.SelectPersonalisedTemplateMessageByKey("NewPasswordEmailHTML", person);
            if (!string.IsNullOrEmpty(emailText))
            {
                emailText = emailText.Replace("{Password}", password);
            }
            return emailText;
        }

        private static string GetDefaultNewPasswordEmail(PeoplePerson person, string password)
        {
            var domainName = ConfigurationManager.AppSettings["Domain_Name"];

            var body = new StringBuilder();
            // Each paragraph is followed by a blank line. The placeholders are written first and
            // then replaced below with the person's name, surname, password and domain name.
            body.AppendLine("Dear {Person.Name} {Person.Surname},").AppendLine();
            body.AppendLine("A new password was requested for your account. If you did not request it then please contact us immediately.").AppendLine();
            body.AppendLine("Your new password is: {Password}").AppendLine();
            body.AppendLine("Thank you for using our site.").AppendLine();
            body.AppendLine("Kind Regards,").AppendLine();
            body.AppendLine("The {Website.Name} team.");


            body.Replace("{Person.Name}", person.Name);
            body.Replace("{Person.Surname}", person.Surname);
            body.Replace("{Password}", password);
            body.Replace("{Website.Name}", domainName);
            return body.ToString();
        }
    }
}
