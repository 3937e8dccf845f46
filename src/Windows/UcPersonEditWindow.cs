/*
 * Form for registering a new person or editing the signed-in one. OnInit creates the
 * authentication and people managers and fills the title and date-of-birth lists. OnLoad hooks the
 * custom validators and reads the signed-in person id. For a person who has logged in before, it
 * disables the password, terms, privacy and captcha rows, switches to Edit, and fills the form on
 * the first request. SubmitClick encodes the inputs and builds or loads a PeoplePerson. It then
 * either updates that person or inserts a new one, sends welcome and admin emails, and logs the
 * new person in. The _personId set in OnLoad decides insert or update, so OnLoad must run before
 * SubmitClick.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;

#endregion

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcPersonEditWindow : UcFormWindow
    {
        private Authentication _authentication;
        /// <summary>
        /// This is the signed-in person id read in OnLoad. A value above zero means SubmitClick
        /// updates that person; otherwise it inserts a new one.
        /// </summary>
        private int _personId;
        private EmPeople _personEm;
        /// <summary>
        /// Created in the constructor and used to look up the personalised subjects and templates
        /// for both emails.
        /// </summary>
        private readonly EmUserMessages _messageEntityManager;
        #region Properties

        public CheckBox AcceptPpField { get; set; }
        public CustomValidator AcceptPpVal { get; set; }
        public HtmlGenericControl AcceptPpRow { get; set; }
        public CheckBox AcceptTandCField { get; set; }
        public CustomValidator AcceptTandCVal { get; set; }
        public HtmlGenericControl AcceptTandCRow { get; set; }
        public CompareValidator ConfirmPassComVal { get; set; }
        public HtmlGenericControl ConfirmPassRow { get; set; }
        public TextBox ConfirmPassField { get; set; }
        public DropDownList DobDayField { get; set; }
        public DropDownList DobMonthField { get; set; }
        public DropDownList DobYearField { get; set; }
        public TextBox DobField { get; set; }
        public CustomValidator DobCusVal { get; set; }
        public TextBox EmailField { get; set; }
        public TextBox MobileNoField { get; set; }
        public TextBox NameField { get; set; }
        public TextBox OrgField { get; set; }
        public CustomValidator PassCusVal { get; set; }
        public HtmlGenericControl PassRow { get; set; }
        public RegularExpressionValidator PassRegExpVal { get; set; }
        public RequiredFieldValidator PassReqVal { get; set; }
        public TextBox PassField { get; set; }
        public CheckBox ReceiveEmailField { get; set; }
        public HtmlGenericControl ReceiveEmailRow { get; set; }
        public CheckBox RememberMeField { get; set; }
        public HtmlGenericControl RememberMeRow { get; set; }
        public TextBox SurnameField { get; set; }
        public DropDownList TitleField { get; set; }
        public TextBox UsernameField { get; set; }

        /// <summary>
        /// Gets or sets the email template key text.
        /// </summary>
        /// <value>
        /// The email template key text.
        /// </value>
        public string EmailTemplateKeyText { get; set; }
        /// <summary>
        /// Template key for the HTML welcome body. When it is null, SendWelcomeEmail uses
        /// WebsiteWelcomeEmailHTML.
        /// </summary>
        public string EmailTemplateKeyHtml { get; set; }
        /// <summary>
        /// SendWelcomeEmail tries this subject first, with placeholders filled for the person. It
        /// falls back to the stored WebsiteWelcomeEmailSubject message only when the filled result
        /// is null.
        /// </summary>
        public string EmailSubjectLine { get; set; }


        #endregion


        #region Overrides of UcFormWindow

        #region Constructors and Destructors

        public UcPersonEditWindow()
        {
            _messageEntityManager = new EmUserMessages();
        }

        #endregion

        public override void OnInit(object sender, EventArgs e)
        {
            _authentication = new Authentication();
            _personEm = new EmPeople();

            base.OnInit(sender, e);
            PopulateTitleDropDownList(TitleField);
            // UnParseDateTimeDropDowns reselects day and month by two-digit values such as "05",
            // so these lists need item values in that form.
            PopulateDropDownListFromFormVal(DobDayField, "DateDay", "Day", null);

            PopulateDropDownListFromFormVal(DobMonthField, "DateMonth", "Mnth", null);

            PopulateYearDropDownList(DobYearField, 100, -13);
        }

        public override void OnLoad(object sender, EventArgs e)
        {
            // Validator handlers are attached on every load, because event subscriptions do not
            // carry over between requests.
            if (DobCusVal != null)
                DobCusVal.ServerValidate += DobCusValServerValidate;


            if (PassCusVal != null)
                PassCusVal.ServerValidate += PassCusValServerValidate;

            if (AcceptPpVal != null)
                AcceptPpVal.ServerValidate += AcceptPpValServerValidate;

            if (AcceptTandCVal != null)
                AcceptTandCVal.ServerValidate += AcceptTandCValServerValidate;


            _personId = _authentication.GetPersonId();

            // Blank is the default. It covers a new registration and a signed-in person who has
            // never logged in.
            CurrentFormState = FormState.Blank;

            if (_personId > 0)
            {

                var existingPerson = _personEm.SelectPersonById(_personId);

                // A login count above zero marks a returning user. These rows are passed to
                // DisableControls, so only the profile fields stay editable.
                if (existingPerson != null && existingPerson.NoTimesLoggedIn > 0)
                {
                    var pageControls = new List<Control>();
                    pageControls.Add(PassRow);
                    pageControls.Add(ConfirmPassRow);
                    pageControls.Add(AcceptTandCRow);
                    pageControls.Add(AcceptPpRow);
                    pageControls.Add(CaptchaRow);
                    pageControls.Add(CaptchaImageRow);

                    DisableControls(pageControls);

                    CurrentFormState = FormState.Edit;

                    // The form is filled only on the first request, so a postback keeps what the
                    // user typed.
                    if (!UcPage.IsPostBack)
                        FillOutForm(_personId);
                }

            }

            // The base runs after CurrentFormState has been decided here.
            base.OnLoad(sender, e);
    } // OnLoad

    public override void SubmitClick(object sender, EventArgs e)
    {
        HttpContext curContext = HttpContext.Current;

        // Error is the default. An invalid page returns at once without the base submit, and so do
        // the same-username and unaccepted-terms checks below.
        CurrentFormState = FormState.Error;

        if (!UcPage.IsValid)
            return;
        
        string email = EmailField != null
                     ? curContext.Server.HtmlEncode(EmailField.Text)
                     : null;
        // With no username box, the email is used as the username. If that is empty too, the
        // mobile number is used further down.
        string username = UsernameField != null
                     ? curContext.Server.HtmlEncode(UsernameField.Text)
                     : email;

        string password = null;
        string confirmPass = null;

        // A typed password is used only when the box exists and is enabled. An empty enabled box,
        // or no box at all, gets a generated password with a matching confirmation. A disabled box
        // leaves both values null, so UpdatePerson receives null.
        if (PassField != null && PassField.Enabled && PassField.Text.Length > 0)
        {
            password = curContext.Server.HtmlEncode(PassField.Text);
            confirmPass = curContext.Server.HtmlEncode(ConfirmPassField.Text);
        }
        if (PassField == null || (PassField != null && PassField.Enabled && PassField.Text.Length <= 0))
        {
            password = Authentication.GenerateNewPassword();
            confirmPass = password;
        }

        // The comparison ignores case through ToLower, so username "Ann" with password "ann" is
        // rejected. The check is skipped when the password box is missing or disabled, which
        // includes generated passwords when there is no box.
        if (!String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password) && PassField != null &&
            PassField.Enabled && username.ToLower() == password.ToLower())
        {
            ErrorContent = "Username and password cannot be the same";
            return;
        }
        if (AcceptTandCField != null && AcceptTandCField.Enabled && !AcceptTandCField.Checked)
        {
            ErrorContent = "You must accept the Terms and Conditions";
            return;
        }
        bool rememberMe = RememberMeField != null && RememberMeField.Enabled && RememberMeField.Checked;

        // A disabled password box skips the match check. Otherwise the encoded password and
        // confirmation must be equal, or the compare validator's message is shown.
        if ((PassField != null && !PassField.Enabled) || password == confirmPass)
        {

            // An existing person is reloaded by id so that fields not shown keep their stored
            // values. A new person starts blank. If the lookup returns null, nothing is saved and
            // the state stays Error.
            var person = _personId > 0 ? _personEm.SelectChildById(_personId) : new PeoplePerson();

            if (person != null)
            {
                if (TitleField != null)
                    person.Title = curContext.Server.HtmlEncode(TitleField.SelectedValue);
                if(NameField != null)
                    person.Name = curContext.Server.HtmlEncode(NameField.Text);
                if(SurnameField != null)
                    person.Surname = curContext.Server.HtmlEncode(SurnameField.Text);
                if(OrgField != null)
                    person.Organisation = curContext.Server.HtmlEncode(OrgField.Text);
                if(MobileNoField != null)
                    person.MobileNo = curContext.Server.HtmlEncode(MobileNoField.Text);
                // Falls back to the mobile number when neither the username box nor the email gave
                // a value.
                if (string.IsNullOrEmpty(username))
                    username = person.MobileNo;
                if (EmailField != null)
                    person.Email = email;
                DateTime dob;
                // DobField holds the date that DobCusValServerValidate wrote in DateFormat. A
                // value that will not parse leaves the person's date as it was.
                if (DobField != null &&
                    DateTime.TryParseExact(curContext.Server.HtmlEncode(DobField.Text), DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out dob))
                    person.DateOfBirthDateTime = dob;
                // A missing or disabled box opts the person in to email.
                if (ReceiveEmailField != null && ReceiveEmailField.Enabled)
                    person.ReceiveEmail = ReceiveEmailField.Checked;
                else
                    person.ReceiveEmail = true;

                person.UserChangedDetails = true;

                // New registrations start inactive, with the change time recorded in UTC.
                if (_personId <= 0)
                {
                    person.Active = false;
                    person.ActiveChangeDateTime = DateTime.UtcNow;
                }
                person.Username = username;

                if (AcceptTandCField != null && AcceptTandCField.Enabled)
                    person.AcceptedTermsAndConditions = AcceptTandCField.Checked;
                if (AcceptPpField != null && AcceptPpField.Enabled)
                    person.AcceptedPrivacyPolicy = AcceptPpField.Checked;

                if (_personId > 0)
                {
                    // A positive return counts as success. Otherwise the manager's message is
                    // shown and the state stays Error.
                    if (_personEm.UpdatePerson(person, password) > 0)
                    {
                        CurrentFormState = FormState.Saved;
                                                
                        // Reload the information in the session so they can go to the next bit straight away.
                        _authentication.UpdatePersonInfo(person.ID);

                    }
                    else ErrorContent = _personEm.Message;
                }
                else
                {
                    // After a successful insert, both emails are sent. The person is then logged
                    // in with the same password value passed to InsertPerson, going to NextUrl. An
                    // email failure only sets Message and does not stop the login.
                    if (_personEm.InsertPerson(person, password) > 0)
                    {
                        CurrentFormState = FormState.Saved;
                                                                        
                        SendWelcomeEmail(person);
                        SendAdminEmail(person);
                        // Log them in straight away
                        if (!_authentication.LoginPerson(person.Username, password, rememberMe, NextUrl))
                        {
                            ErrorContent = _authentication.ErrorMessage;
                        }

                    }
                    else ErrorContent = _personEm.Message;
                }
            }

        }
        else ErrorContent = ConfirmPassComVal.ErrorMessage;

        // Reached on every path except the three early returns above.
        base.SubmitClick(sender, e);

        
    }

    #endregion


        #region Service methods


        /// <summary>
        /// Sends the admin notice to the Admin_Email app setting, with a null sender. The subject
        /// and text come from stored personalised messages. They fall back to "New registration on"
        /// plus Domain_Name and to DefaultAdminWelcomeEmail. A failed send stores the email's error
        /// in Message.
        /// </summary>
        private void SendAdminEmail(PeoplePerson person)
        {
            string domainName = ConfigurationManager.AppSettings["Domain_Name"];


            string subject = _messageEntityManager.SelectPersonalisedMessageByKey("WebsiteWelcomeEmailAdminSubject", person);
            if (string.IsNullOrEmpty(subject))
                subject = "New registration on " + domainName;

            string text = _messageEntityManager.SelectPersonalisedTemplateMessageByKey("WebsiteWelcomeEmailAdminText", person);

            if (string.IsNullOrEmpty(text))
                text = DefaultAdminWelcomeEmail(person);

            Controllers.Email email = new Controllers.Email(
                    null,
                                        ConfigurationManager.AppSettings["Admin_Email"],
                    subject,
                    text,
                    _messageEntityManager.SelectPersonalisedTemplateMessageByKey("WebsiteWelcomeEmailAdminHTML", person)
                    );

            if (!email.Send())
            {
                Message = email.Error;
            }
        }

        /// <summary>
        /// Builds a plain-text body with {Entity.Field} placeholders, each line followed by a blank
        /// line. The placeholders are then filled for the given person through
        /// EmUserMessages.ReplaceValues.
        /// </summary>
        private static string DefaultAdminWelcomeEmail(PeoplePerson person)
        {
            var text = new StringBuilder();

            text
                .AppendLine("Dear {Organisation.Name},")
                .AppendLine();

            text
                .AppendLine("There has been a new registration on the {Website.Name} website.")
                .AppendLine();

            text
                .AppendLine("The details are:")
                .AppendLine();

            text
                .AppendLine("Name: {Person.Title} {Person.Name} {Person.Surname}")
                .AppendLine();

            text
                .AppendLine("Email Address: {Person.Email}")
                .AppendLine();

            text
                .AppendLine("Kind Regards,")
                .AppendLine();

            text
                .AppendLine("{Website.Name}")
                .AppendLine();

            return EmUserMessages.ReplaceValues(text.ToString(), person);
        }

        /// <summary>
        /// Sends from the Email_From setting to the person's address. If the subject is empty after
        /// both lookups, it becomes "Welcome to" plus Domain_Name. The text key defaults to
        /// WebsiteWelcomeEmailText and falls back to DefaultWelcomeEmail. The HTML part has no
        /// fallback body.
        /// </summary>
        private void SendWelcomeEmail(PeoplePerson person)
        {
            string domainName = ConfigurationManager.AppSettings["Domain_Name"];
            string from = ConfigurationManager.AppSettings["Email_From"];

            string subject = EmUserMessages.ReplaceValues(EmailSubjectLine, person)
                                ?? _messageEntityManager.SelectPersonalisedMessageByKey("WebsiteWelcomeEmailSubject", person);

            if (string.IsNullOrEmpty(subject))
                subject = "Welcome to " + domainName;

            string textKey = EmailTemplateKeyText ?? "WebsiteWelcomeEmailText";

            string text = _messageEntityManager.SelectPersonalisedTemplateMessageByKey(textKey, person);

            if (string.IsNullOrEmpty(text))
                text = DefaultWelcomeEmail(person);

            string htmlKey = EmailTemplateKeyHtml ?? "WebsiteWelcomeEmailHTML";
            string html = _messageEntityManager.SelectPersonalisedTemplateMessageByKey(htmlKey, person);

            var email = new Controllers.Email(from,
                                person.Email,
                                subject,
                                text,
                                html);

            if (!email.Send())
                Message = email.Error;
        }


        /// <summary>
        /// Follows the same pattern as the admin default, except the last line has no trailing
        /// blank line.
        /// </summary>
        private static string DefaultWelcomeEmail(PeoplePerson person)
        {
            var text = new StringBuilder();

            text
                .AppendLine("Dear {Person.Name} {Person.Surname}")
                .AppendLine();

            text
                .AppendLine("Thank you for registering with {Website.Name}")
                .AppendLine();

            text
                .AppendLine("We are now processing your application and will be in touch")
                .AppendLine();

            text
                .AppendLine("Thank you for using our site.")
                .AppendLine();

            text
                .AppendLine("Kind Regards,")
                .AppendLine();

            text
                .AppendLine("The {Organisation.Name} team.");

            return EmUserMessages.ReplaceValues(text.ToString(), person);

        }

        /// <summary>
        /// Copies the stored person into whichever field boxes exist. Values are HTML-decoded
        /// because SubmitClick stores them encoded. If the person is not found, the password
        /// required validator is enabled instead.
        /// </summary>
        private void FillOutForm(int personId)
        {
            var existingPerson = _personEm.SelectChildById(personId);

            if (existingPerson != null)
            {
                if (TitleField != null)
                    TitleField.SelectedValue = existingPerson.Title;
                if (NameField != null)
                NameField.Text = HttpContext.Current.Server.HtmlDecode(existingPerson.Name);
                if (SurnameField != null)
                    SurnameField.Text = HttpContext.Current.Server.HtmlDecode(existingPerson.Surname);
                if (OrgField != null)
                    OrgField.Text = HttpContext.Current.Server.HtmlDecode(existingPerson.Organisation);
                if (EmailField != null)
                    EmailField.Text = HttpContext.Current.Server.HtmlDecode(existingPerson.Email);

                UnParseDateTimeDropDowns(existingPerson.DateOfBirthDateTime, DobDayField, DobMonthField, DobYearField);
                    
                if (UsernameField != null)
                    UsernameField.Text = HttpContext.Current.Server.HtmlDecode(existingPerson.Username);
                if (MobileNoField != null)
                    MobileNoField.Text = HttpContext.Current.Server.HtmlDecode(existingPerson.MobileNo);
                if (ReceiveEmailField != null)
                    ReceiveEmailField.Checked = existingPerson.ReceiveEmail;
                
            }
            else
            {
                PassReqVal.Enabled = true;
            }
        }


        /// <summary>
        /// Selects the date's day, month and year in the three lists, each only if an item with
        /// that value exists. Day and month are matched as two digits and the year as plain digits.
        /// For example, 5 March 1990 looks for "05", "03" and "1990". DateTime.MinValue or any null
        /// list leaves all three unchanged.
        /// </summary>
        private static void UnParseDateTimeDropDowns(DateTime dateTime,ListControl dayField, ListControl monthField, ListControl yearDropDownList)
        {
            if (dateTime == DateTime.MinValue || dayField == null || monthField == null || yearDropDownList == null)
                return;

            if(dayField.Items.FindByValue(dateTime.Day.ToString("00"))!=null)
                dayField.SelectedValue = dateTime.Day.ToString("00");

            if (monthField.Items.FindByValue(dateTime.Month.ToString("00")) != null)
                monthField.SelectedValue = dateTime.Month.ToString("00");

            if (yearDropDownList.Items.FindByValue(dateTime.Year.ToString()) != null)
                yearDropDownList.SelectedValue = dateTime.Year.ToString();
        }

        #endregion


        #region  Page event handlers

        /// <summary>
        /// Returns without deciding when a validator that already ran has failed. A real date is
        /// written to DobField in DateFormat for SubmitClick to parse. An impossible date such as
        /// 31/2 comes back as MinValue and fails.
        /// </summary>
        protected void DobCusValServerValidate(object source, ServerValidateEventArgs args)
    {
        if (!UcPage.IsValid)
            return;

        bool isValid = false;
        if (DobDayField != null && DobDayField.SelectedValue != null)
        {
            var dateOfBirth = ParseDateTimeDropDowns(DobDayField, DobMonthField, DobYearField);
            if (dateOfBirth != DateTime.MinValue)
            {
                DobField.Text = dateOfBirth.ToString(DateFormat);
                isValid = true;
            }
        }
        args.IsValid = isValid;

    } // DobCusValServerValidate

    /// <summary>
    /// Rejects a password equal to the username ignoring case, the same rule SubmitClick applies.
    /// </summary>
    protected void PassCusValServerValidate(object source, ServerValidateEventArgs args)
    {
        if (!UcPage.IsValid)
            return;

        args.IsValid = HttpContext.Current.Server.HtmlEncode(UsernameField.Text).ToLower() !=
                       HttpContext.Current.Server.HtmlEncode(PassField.Text).ToLower();

    } // PassCusValServerValidate

    /// <summary>
    /// Valid only when the privacy box is ticked. Skipped when an earlier validator has already
    /// failed.
    /// </summary>
    protected void AcceptPpValServerValidate(object source, ServerValidateEventArgs args)
    {
        if (!UcPage.IsValid)
            return;

        args.IsValid = AcceptPpField.Checked;

    }

    /// <summary>
    /// Valid only when the terms box is ticked. Skipped when an earlier validator has already
    /// failed.
    /// </summary>
    protected void AcceptTandCValServerValidate(object source, ServerValidateEventArgs args)
    {
        if (!UcPage.IsValid)
            return;

        args.IsValid = AcceptTandCField.Checked;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Parses the three selected values as integers and joins them as d/M/yyyy in the invariant
    /// culture. For example, "07", "3" and "1990" become "7/3/1990", which is 7 March 1990. A
    /// non-numeric selection or an impossible date returns DateTime.MinValue, which callers treat
    /// as no date.
    /// </summary>
    public static DateTime ParseDateTimeDropDowns(DropDownList dayField, DropDownList monthField,
        DropDownList yearDropDownList)
    {
        DateTime date = DateTime.MinValue;

        int d, m, y;
        HttpServerUtility server = HttpContext.Current.Server;

        if (int.TryParse(server.HtmlEncode(dayField.SelectedValue), out d) &&
            int.TryParse(server.HtmlEncode(monthField.SelectedValue), out m) &&
            int.TryParse(server.HtmlEncode(yearDropDownList.SelectedValue), out y))
        {
            var dateString = new StringBuilder();
            dateString.Append(d.ToString());
            dateString.Append("/").Append(m.ToString());
            dateString.Append("/").Append(y.ToString());
            DateTime.TryParseExact(dateString.ToString(), "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        return date;
    }

    #endregion
}
}
