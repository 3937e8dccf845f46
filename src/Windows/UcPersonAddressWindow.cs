/*
 * Address form for the signed-in person. It prefills from the stored record on first load and, on
 * submit, writes the HTML-encoded fields back through the person manager. The managers are created
 * in the constructor, so FillOutForm and SubmitClick can use them at any point. The state moves
 * from Blank to Edit on prefill, and from Error to Saved only when both the update and the
 * authentication refresh complete.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.Windows {
	public class UcPersonAddressWindow : UcFormWindow {
		private readonly EmPeople _personManager;
		private readonly Authentication _authentication;

		public TextBox Address1Field { get; set; }
		public TextBox Address2Field { get; set; }
		public TextBox Address3Field { get; set; }
		public TextBox CityField { get; set; }
		public TextBox RegionField { get; set; }
		public TextBox PostalCodeField { get; set; }
		public TextBox TelNoField { get; set; }

		public UcPersonAddressWindow() {
			_authentication = new Authentication();
			_personManager = new EmPeople();
		}

		public override void OnLoad(object sender, EventArgs e) {
			CurrentFormState = FormState.Blank;

			if (!UcPage.IsPostBack) {
				var personId = _authentication.GetPersonId();
				if (personId > 0) {
					var personDataEntity = _personManager.SelectPersonById(personId);
					// A prefill needs a found record with at least one login; the record is then
					// loaded a second time by FillOutForm.
					if (personDataEntity != null && personDataEntity.NoTimesLoggedIn > 0) {
						FillOutForm(personId);
						CurrentFormState = FormState.Edit;
					}
				}
			}

			base.OnLoad(sender, e);
		}

		public override void SubmitClick(object sender, EventArgs e) {
			CurrentFormState = FormState.Error;

			if (!UcPage.IsValid) {
				return;
			}

			var personId = _authentication.GetPersonId();
			if (personId > 0) {
				// A missing record falls back to a new entity. Only an entity whose ID is above 0
				// is saved; otherwise the state stays Error.
				var personDataEntity = _personManager.SelectChildById(personId) ?? new PeoplePerson();
				personDataEntity.Address1 = HttpContext.Current.Server.HtmlEncode(Address1Field.Text);
				personDataEntity.Address2 = HttpContext.Current.Server.HtmlEncode(Address2Field.Text);
				personDataEntity.Address3 = HttpContext.Current.Server.HtmlEncode(Address3Field.Text);
				personDataEntity.City = HttpContext.Current.Server.HtmlEncode(CityField.Text);
				personDataEntity.Region = HttpContext.Current.Server.HtmlEncode(RegionField.Text);
				personDataEntity.PostalCode = HttpContext.Current.Server.HtmlEncode(PostalCodeField.Text);
				personDataEntity.TelNo = HttpContext.Current.Server.HtmlEncode(TelNoField.Text);

				if (personDataEntity.ID > 0) {
					// Update returns the record id, and 0 or less is treated as failure, so the
					// manager's message is shown.
					personDataEntity.ID = _personManager.Update(personDataEntity);
					if (personDataEntity.ID > 0) {
						personDataEntity.ID = _authentication.UpdatePersonInfo(personDataEntity.ID);

						CurrentFormState = FormState.Saved;
					} else {
						ErrorContent = _personManager.Message;
					}
				}
			}

			// Runs on every path that passes validation, whether or not anything was saved.
			base.SubmitClick(sender, e);
		}

		private void FillOutForm(int personId) {
			var personDataEntity = _personManager.SelectChildById(personId);
			if (personDataEntity == null) {
				return;
			}

			// The decoding mirrors the HTML encoding applied on save, so "&amp;" shows as "&" in
			// the box.
			Address1Field.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.Address1);
			Address2Field.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.Address2);
			Address3Field.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.Address3);
			CityField.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.City);
			RegionField.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.Region);
			PostalCodeField.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.PostalCode);
			TelNoField.Text = HttpContext.Current.Server.HtmlDecode(personDataEntity.TelNo);

			if (SubmitButton != null) {
				// More than one login shows the edit text; exactly one login (the first visit)
				// still shows the blank-form text.
				SubmitButtonText = personDataEntity.NoTimesLoggedIn > 1 ? SubmitButtonEditText : SubmitButtonBlankText;
			}
		}
	}
}
