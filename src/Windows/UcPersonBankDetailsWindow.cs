/*
 * Lets the signed-in person view and edit their bank details. On the first load, for a person who
 * has logged in before, the stored details fill the text boxes and the form goes into Edit state.
 * On submit, the field values are HTML-encoded and copied onto the stored person record, which is
 * also marked inactive and without direct debit. The record is then saved, and the next URL, if
 * any, is opened. Encoding on save and decoding in FillOutForm keep the two directions symmetric.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcPersonBankDetailsWindow : UcFormWindow
    {
        public TextBox BankNameField { get; set; }
        public TextBox Address1Field { get; set; }
        public TextBox Address2Field { get; set; }
        public TextBox Address3Field { get; set; }
        public TextBox CityField { get; set; }
        public TextBox RegionField { get; set; }
        public TextBox PostalCodeField { get; set; }
        public TextBox SortCodeField { get; set; }
        public TextBox AccountNoField { get; set; }

        private readonly EmPeople _personManager;
        private readonly Authentication _authentication;

        public UcPersonBankDetailsWindow()
        {
            _authentication = new Authentication();
            _personManager = new EmPeople();
        }
        public override void OnLoad(object sender, EventArgs e)
        {
            // Blank is the default; it becomes Edit only when existing details are loaded, so
            // every postback starts in Blank here.
            CurrentFormState = FormState.Blank;
            if (!UcPage.IsPostBack)
            {
                var personId = _authentication.GetPersonId();
                // A person ID of zero or less means no signed-in person, so the form stays empty.
                if (personId > 0)
                {
                    PeoplePerson person = _personManager.SelectPersonById(personId);
                    if (person != null && person.NoTimesLoggedIn > 0)
                    {
                        FillOutForm(personId);
                        CurrentFormState = FormState.Edit;
                    }
                }
            }
            base.OnLoad(sender, e);
        }
        public override void SubmitClick(object sender, EventArgs e)
        {
            // Error is assumed until the save succeeds, so every early exit or failure leaves the
            // form in Error state; an invalid page returns without running the base handler.
            CurrentFormState = FormState.Error;
            if (!UcPage.IsValid) return;

            int personId = _authentication.GetPersonId();
            if (personId > 0)
            {
                // With no stored record a new PeoplePerson is used, but it is written below only
                // when its ID is above zero.
                PeoplePerson person = _personManager.SelectChildById(personId) ?? new PeoplePerson();
                person.BankName = HttpContext.Current.Server.HtmlEncode(BankNameField.Text);
                person.BankAddress1 = HttpContext.Current.Server.HtmlEncode(Address1Field.Text);
                person.BankAddress2 = HttpContext.Current.Server.HtmlEncode(Address2Field.Text);
                person.BankAddress3 = HttpContext.Current.Server.HtmlEncode(Address3Field.Text);
                person.BankCity = HttpContext.Current.Server.HtmlEncode(CityField.Text);
                person.BankRegion = HttpContext.Current.Server.HtmlEncode(RegionField.Text);
                person.BankPostalCode = HttpContext.Current.Server.HtmlEncode(PostalCodeField.Text);
                person.BankSortCode = HttpContext.Current.Server.HtmlEncode(SortCodeField.Text);
                person.BankAccountNo = HttpContext.Current.Server.HtmlEncode(AccountNoField.Text);
                // Changing bank details deactivates the person and clears DirectDebitSetup,
                // stamping the change time in UTC.
                person.Active = false;
                person.ActiveChangeDateTime = DateTime.UtcNow;
                person.DirectDebitSetup = false;

                if (person.ID > 0)
                {
                    // Update returns the saved ID; zero or less means failure, and the manager's
                    // Message becomes the error text.
                    person.ID = _personManager.Update(person);
                    if (person.ID > 0)
                    {
                        CurrentFormState = FormState.Saved;
                        person.ID = _authentication.UpdatePersonInfo(person.ID);
                        // Server.Transfer ends the current request, so base.SubmitClick is not
                        // reached when a NextUrl is set.
                        if (!string.IsNullOrEmpty(NextUrl)) HttpContext.Current.Server.Transfer(NextUrl);
                    }
                    else
                    {
                        ErrorContent = _personManager.Message;
                    }
                }
            }
            base.SubmitClick(sender, e);
        }
        private void FillOutForm(int personId)
        {
            PeoplePerson person = _personManager.SelectChildById(personId);
            if (person == null) return;

            BankNameField.Text = HttpContext.Current.Server.HtmlDecode(person.BankName);
            Address1Field.Text = HttpContext.Current.Server.HtmlDecode(person.BankAddress1);
            Address2Field.Text = HttpContext.Current.Server.HtmlDecode(person.BankAddress2);
            Address3Field.Text = HttpContext.Current.Server.HtmlDecode(person.BankAddress3);
            CityField.Text = HttpContext.Current.Server.HtmlDecode(person.BankCity);
            RegionField.Text = HttpContext.Current.Server.HtmlDecode(person.BankRegion);
            PostalCodeField.Text = HttpContext.Current.Server.HtmlDecode(person.BankPostalCode);
            SortCodeField.Text = HttpContext.Current.Server.HtmlDecode(person.BankSortCode);
            AccountNoField.Text = HttpContext.Current.Server.HtmlDecode(person.BankAccountNo);

            // A person who has logged in exactly once gets the blank-form button text; more than
            // once gets the edit text.
            if (SubmitButton != null) SubmitButtonText = person.NoTimesLoggedIn > 1 ? SubmitButtonEditText : SubmitButtonBlankText;
        }
    }
}
