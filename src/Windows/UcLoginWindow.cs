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
            var au = new Authentication();
            FillOutForm(au.GetPersonId());
            base.OnLoad(sender, e);
        }

        //=========================================================================
        public override void SubmitClick(object sender, EventArgs e)
        {
            // start off in error state
            CurrentFormState = FormState.Error;

            if (UcPage != null)
            {
                // do not continue if data validation fails
                if (!UcPage.IsValid) return;

                // get encoded form field values
                var sc = System.Web.HttpContext.Current.Server;
                var username = sc.HtmlEncode(UsernameField.Text);
                var password = sc.HtmlEncode(PasswordField.Text);
                var rememberme = ((RememberMeField != null) ? RememberMeField.Checked : false);

                // run login method
                var au = new Authentication();
                if (au.LoginPerson(username, password, rememberme, null))
                {
                    CurrentFormState = FormState.Saved;
                }
            }
            base.SubmitClick(sender, e);
        }

        //=========================================================================
        private void FillOutForm(int personId)
        {
            if (personId <= 0) return;

            // fill out the field values
            var emPeople = new EmPeople();
            var perRow = emPeople.SelectChildById(personId);
            if (perRow == null || !perRow.RememberMe)
                return;

            UsernameField.Text = perRow.Username;
            RememberMeField.Checked = perRow.RememberMe;
        }
    }
}
