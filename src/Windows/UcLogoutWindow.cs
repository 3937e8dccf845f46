/*
 * On submit, logs out the person whose id Authentication reports, then marks the form Saved before
 * the base submit handling runs.
 */
using System;
using System.Web.Security;
using FenviTec.Common.Data.Constants;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Common.Keys;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    ///     A simple form that logs the current person out when submitted.
    /// </summary>
    public class UcLogoutWindow : UcFormWindow
    {
        # region Methods

        public override void SubmitClick(object sender, EventArgs e)
        {
            Authentication auth = new Authentication();
            auth.LogoutPerson(auth.GetPersonId());
            // The state is set first so that base.SubmitClick already sees the form as saved.
            CurrentFormState = FormState.Saved;
            base.SubmitClick(sender, e);
        }

        #endregion
    }
}
