/*
 * Runs a login form: on load it starts blank and pre-fills the username and remember-me box for
 * the person id the authentication layer reports, if that person has remember-me set. On submit it
 * checks page validation, HTML-encodes the entries, tries the login, and leaves the state as saved
 * or error before the base submit handling runs.
 */
using System;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.Windows
{
    //=========================================================================

    public class UcLoginWindow : UcFormWindow
    {

        public TextBox UsernameField { get; set; }
        public TextBox PasswordField { get; set; }
        public CheckBox RememberMeField { get; set; }

        //=========================================================================
        public override void OnLoad(object sender, EventArgs e)
        {
            CurrentFormState = FormState.Blank;
            var auth = new Authentication();
            FillOutForm(auth.GetPersonId());
            base.OnLoad(sender, e);
        }

        //=========================================================================
        public override void SubmitClick(object sender, EventArgs e)
        {
            // start off in error state
            CurrentFormState = FormState.Error;

            // With no page there is nothing to validate, so the state stays error and only the
            // base handler runs.
            if (UcPage != null)
            {
                // do not continue if data validation fails
                if (!UcPage.IsValid) return;

                // get encoded form field values
                var server = System.Web.HttpContext.Current.Server;
                // LoginPerson receives the HTML-encoded text, not the raw entry.
                var username = server.HtmlEncode(UsernameField.Text);
                var password = server.HtmlEncode(PasswordField.Text);
                // A missing remember-me box counts as unchecked.
                var rememberme = ((RememberMeField != null) ? RememberMeField.Checked : false);

                // run login method
                var auth = new Authentication();
                if (auth.LoginPerson(username, password, rememberme, null))
                {
                    CurrentFormState = FormState.Saved;
                }
            }
            base.SubmitClick(sender, e);
        }

        //=========================================================================
        private void FillOutForm(int personId)
        {
            // Ids of zero or below leave the form blank.
            if (personId <= 0) return;

            // fill out the field values
            var emPeople = new EmPeople();
            var person = emPeople.SelectChildById(personId);
            // Only a found person with RememberMe set gets the fields filled; the password field
            // is never filled.
            if (person == null || !person.RememberMe)
                return;

            UsernameField.Text = person.Username;
            RememberMeField.Checked = person.RememberMe;
        }
    }
}
