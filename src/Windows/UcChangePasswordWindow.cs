/*
 * Handles the submit of a change-password form. It checks that the page is valid, HTML-encodes the
 * old, new and confirmation boxes, and makes sure the new pair match. It then loads the signed-in
 * person and asks the people manager to set the new password after checking the old one. The form
 * state is Saved only when that call succeeds.
 */
using System;
using System.Web;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcChangePasswordWindow : UcFormWindow
    {
        #region Properties

        public System.Web.UI.WebControls.TextBox OldPasswordField { get; set; }
        public System.Web.UI.WebControls.TextBox PasswordField { get; set; }
        public System.Web.UI.WebControls.TextBox ConfirmPassField { get; set; }

        #endregion


        #region Overrides of UcFormWindow

        public override void SubmitClick(object sender, EventArgs e)
        {
            // Error is the default. An invalid page returns here without calling the base submit,
            // so the state stays Error.
            CurrentFormState = FormState.Error;

            if (!UcPage.IsValid)
                return;

            string oldPass = HttpContext.Current.Server.HtmlEncode(OldPasswordField.Text);
            string pass = HttpContext.Current.Server.HtmlEncode(PasswordField.Text);
            string confirmPass = HttpContext.Current.Server.HtmlEncode(ConfirmPassField.Text);


            // On a mismatch a message is set. When the person id is not positive or no person is
            // found, no message is set and the state stays Error.
            if (pass == confirmPass)
            {
                var auth = new Authentication();
                int personId = auth.GetPersonId();

                if (personId > 0)
                {
                    var people = new EmPeople();
                    PeoplePerson person = people.SelectChildById(personId);
                    if (person != null && person.ID > 0)
                    {
                        if (people.SetPasswordCheckOld(oldPass, pass))
                        {
                            CurrentFormState = FormState.Saved;
                        }
                        // The manager's message is shown whether the change succeeded or failed.
                        ErrorContent = people.Message;
                    }
                }
            }
            else
            {
                ErrorContent = "New passwords do not match.";
            }
            base.SubmitClick(sender, e);
        }

        #endregion
    }
}
