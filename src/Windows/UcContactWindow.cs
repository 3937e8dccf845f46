/*
 * Contact form that can prefill the sender's name and email from the signed-in person's record
 * and, on submit, mails a plain-text message to the address in the Admin_Email app setting. OnLoad
 * creates the authentication and person manager objects. FillOutForm uses that manager, so it
 * depends on OnLoad having run first. The form state goes from Blank to Edit when a prefill
 * happens. SubmitClick starts in Error and reaches Saved only when Send reports success, and the
 * field set is cleared after the base handler has seen that state.
 */
using System;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows {
	public class UcContactWindow : UcFormWindow {
		private EmPeople _personManager;
		private Authentication _authentication;

		public TextBox NameField { get; set; }
		public TextBox EmailAddressField { get; set; }
		public TextBox SubjectField { get; set; }
		public TextBox MessageField { get; set; }
		public bool PopulateForm { get; set; }

		public override void OnLoad(object sender, EventArgs e) {
			_authentication = new Authentication();
			_personManager = new EmPeople();
			// The state is reset to Blank on every load; only a successful prefill below moves it
			// to Edit.
			CurrentFormState = FormState.Blank;

			// Prefilling happens only on the first request, so a postback keeps what the user
			// typed. A person id of 0 or less means nobody is signed in.
			if (PopulateForm && !UcPage.IsPostBack) {
				var personId = _authentication.GetPersonId();
				if (personId > 0) {
					FillOutForm(personId);
					CurrentFormState = FormState.Edit;
				}
			}

			base.OnLoad(sender, e);
		}

		public override void SubmitClick(object sender, EventArgs e) {
			// Failure is assumed until Send succeeds. An invalid page returns here with state
			// Error and skips base.SubmitClick entirely.
			CurrentFormState = FormState.Error;

			if (!UcPage.IsValid) {
				return;
			}

			HttpServerUtility server = HttpContext.Current.Server;
			string name = server.HtmlEncode(NameField.Text);
			string email = server.HtmlEncode(EmailAddressField.Text);
			string subject = server.HtmlEncode(SubjectField.Text);
			var message = new StringBuilder();

			// Without a MessageField the body stays empty, so the check below fails and no mail is
			// sent, leaving state Error.
			if (MessageField != null) {

				message.Append("From: ").Append(name).AppendLine();
				message.Append("Email: ").Append(email).AppendLine();
				// Server local time is used, so 5 March 2024 at 14:07 is written as "05/03/24
				// 14:07".
				message.Append("Date: ").Append(DateTime.Now.ToString("dd/MM/yy HH:mm")).AppendLine();
				message.AppendLine(server.HtmlEncode(MessageField.Text));
			}

			// Subject may be empty; name, email and body must not be. A failed Send puts the mail
			// error text in the label and leaves state Error.
			if ( !string.IsNullOrEmpty( name ) && !string.IsNullOrEmpty( email ) && !string.IsNullOrEmpty( message.ToString() ) ) {
				var mailController = new Email(email, ConfigurationManager.AppSettings["Admin_Email"], subject, message.ToString(), null);
				if (mailController.Send()) {
					CurrentFormState = FormState.Saved;
				} else {
					ErrorContentLabel.Text = mailController.Error;
				}
			}

			// The base handler runs before clearing so it sees the final state; the field set is
			// cleared only after a successful send.
			base.SubmitClick(sender, e);
			if (CurrentFormState == FormState.Saved) {
				ClearFormControls(FieldSet);
			}
		}

		private void FillOutForm(int personId) {
			// If no record is found, the fields stay as they are. Name and email are copied
			// without HTML decoding.
			var personDataEntity = _personManager.SelectChildById(personId);
			if (personDataEntity == null) {
				return;
			}

			NameField.Text = personDataEntity.Name;
			EmailAddressField.Text = personDataEntity.Email;
		}
	}
}
