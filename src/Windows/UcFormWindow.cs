/*
 * Base for ASP.NET user controls that host a data-entry form inside a FieldSet container. OnInit
 * takes the ReturnUrl and NextUrl query-string values, keeping only local ones, and OnLoad then
 * prepares the fields and wires the buttons and captcha validator. Fields are prepared by walking
 * the FieldSet control tree: regular-expression validators and drop-downs get their rules and
 * values from a shared validation-definition store, found by a naming convention on control IDs.
 * Submit and Cancel clicks are turned into a redirect by command name, through a set of navigation
 * URLs that fall back on each other in pairs. SetFormState shows exactly one status label, chosen
 * by CurrentFormState, and it runs after load and after every submit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using AjaxControlToolkit;

using FenviTec.Common.UI;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Common.Keys;
using FenviTec.Publisher.Common.Security;
using FenviTec.Publisher.Data;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.ViewsInterfaces;
using FenviTec.Publisher.WebUI.WebControls;
using FenviTec.Common.Web;

namespace FenviTec.Publisher.WebUI.Windows
{
    public abstract class UcFormWindow : UserControl, IFormViewUc
    {
        #region Constants

        /// <summary>
        /// Suffix a DropDownList ID must contain for PopulateDropDownsFromFormVals to find its
        /// definition key: "countryField" looks up "country".
        /// </summary>
        public const string FieldSuffix = "Field";
        /// <summary>
        /// Pixel width given to a TextBox under FieldSet that has no width set.
        /// </summary>
        private const int DefaultBoxWidth = 100;
        /// <summary>
        /// MaxLength given to a TextBox under FieldSet whose MaxLength is zero or negative.
        /// </summary>
        private const int DefaultBoxMaxLength = 200;
        /// <summary>
        /// Marker a regular-expression validator shows in place when its definition supplies no
        /// Text of its own.
        /// </summary>
        private const string DefaultRegExpTextCharacter = "*";
        /// <summary>
        /// Suffix a RegularExpressionValidator ID must contain; the part before it names the
        /// validation key, so "emailRegExpVal" gives "Email".
        /// </summary>
        private const string RegExpSuffix = "RegExpVal";
        /// <summary>
        /// Query-string names read in OnInit to fill ReturnUrl and NextUrl when those are not
        /// already set.
        /// </summary>
        private const string ReturnUrlKey = "ReturnUrl";
        private const string NextUrlKey = "NextUrl";

        #endregion

        #region Member Variables

        /// <summary>
        /// Store of form validation definitions, looked up by key name. SetRegularExpressions,
        /// PopulateDropDownListFromFormVal and the drop-down helpers share it, so one definition
        /// drives both a validator's pattern and a drop-down's values.
        /// </summary>
        private readonly EmFormValidations _formValEm;
        
        /// <summary>
        /// Backing fields for the navigation properties below. Each getter falls back one step to a
        /// partner field, so setting one URL of a pair also fills the other.
        /// </summary>
        private string _cancelUrl;
        private string _linkUrl;
        private string _nextUrl;
        private string _previousUrl;
        private string _redirectUrl;
        private string _returnUrl;
        private string _selectUrl;

        #endregion

        #region Initialisation

        #region Readonly

        /// <summary>
        /// toFrom value that GetSearchDateTimeUtcFromControl treats as a range start; any other
        /// value is treated as a range end.
        /// </summary>
        protected readonly string DateFromKey = "from";
        protected readonly string DateToKey = "to";
        /// <summary>
        /// Validation-definition key whose comma-separated Values fill the title drop-down.
        /// </summary>
        protected readonly string FormValTitleKey = "Title";
        protected readonly string DateFormat = "dd-MM-yyyy HH:mm:ss";

        #endregion

        /// <summary>Constructor</summary>
        protected UcFormWindow()
        {
            // The placeholder default is an empty value, so a required-field validator on the list
            // can reject it.
            DropDownFirstValue = string.Empty;
            DropDownFirstText = "Please select...";
            DropDownNoValuesText = "No values found.";
            // The auto-property has no initializer, so a detached Page stands in until one is
            // assigned. SubmitClick and CaptchaValServerValidate read IsValid from UcPage, so it
            // must be set to the page that ran validation.
            if (UcPage == null)
            {
                UcPage = new Page();
            }
            _formValEm = new EmFormValidations();
        }

        #endregion

        #region Event Handlers

        #region Public

        /// <summary>
        /// Must run before OnLoad, which reads the URLs set here. base.OnInit raises the control's
        /// Init event. A URL already assigned in code wins over the query string.
        /// </summary>
        public virtual void OnInit(object sender, EventArgs e)
        {
            base.OnInit(e);

            // Every request starts Blank; a subclass sets Saved, Edit or Error later, once it
            // knows the outcome.
            CurrentFormState = FormState.Blank;

            HttpContext context = HttpContext.Current;

            if (string.IsNullOrEmpty(ReturnUrl))
            {
                string returnUrl = context.Request.QueryString[ReturnUrlKey];
                // An empty value is assigned as-is, which leaves the backing field null or empty
                // so the partner URL can still serve as fallback. A non-empty value that fails
                // IsLocalUrl is dropped, and the property stays unset.
                if (string.IsNullOrEmpty(returnUrl) || IsLocalUrl(returnUrl))
                {
                    ReturnUrl = returnUrl;
                }
            }

            if (string.IsNullOrEmpty(NextUrl))
            {
                string nextUrl = context.Request.QueryString[NextUrlKey];
                if (string.IsNullOrEmpty(nextUrl) || IsLocalUrl(nextUrl))
                {
                    NextUrl = nextUrl;
                }
            }
        }

        private static bool IsLocalUrl(string url)
        {
            string trimmed = url.Trim();
            // Any control character, such as tab or newline, rejects the whole URL, even one
            // embedded between otherwise valid path characters.
            foreach (char c in trimmed)
            {
                if (char.IsControl(c))
                {
                    return false;
                }
            }

            // A leading pair of slashes or backslashes in any mix ("//", "\\\\", "/\\") is a
            // protocol-relative or network path, so it is rejected.
            if ((trimmed.Length > 1) && (trimmed[0] == '/' || trimmed[0] == '\\') && (trimmed[1] == '/' || trimmed[1] == '\\'))
            {
                return false;
            }

            int colon = trimmed.IndexOf(':');
            if (colon < 0)
            {
                return true;
            }

            // A colon that comes after a path, query or fragment delimiter is part of that
            // component, not a scheme separator.
            int delimiter = trimmed.IndexOfAny(new[] { '/', '\\', '?', '#' });
            return (delimiter >= 0) && (delimiter < colon);
        }

        /// <summary>
        /// The field tree must be prepared before SetFormState runs at the end. Each call adds
        /// another Click subscription, so calling this twice for one request makes every handler
        /// fire twice.
        /// </summary>
        public virtual void OnLoad(object sender, EventArgs e)
        {
            // Throws when a RegularExpressionValidator's ID does not match a key; see
            // SetRegularExpressions.
            SetRegularExpressions(FieldSet);
            SetTextBoxMaxLength(FieldSet);

            // Clear and Cancel skip validation, so they still work while the fields hold invalid
            // input.
            if (ClearButton != null)
            {
                ClearButton.CausesValidation = false;
            }
            
            if (CancelButton != null)
            {
                CancelButton.CausesValidation = false;
            }

            if (SubmitButton != null)
            {
                SubmitButton.Click += SubmitClick;
            }

            if (ClearButton != null)
            {
                ClearButton.Click += ClearClick;
            }

            if (CancelButton != null)
            {
                CancelButton.Click += CancelButtonClick;
            }

            // Only hooks the server check; comparing the text needs CaptchaField to be assigned
            // too.
            if (CaptchaVal != null)
            {
                CaptchaVal.ServerValidate += CaptchaValServerValidate;
            }

            SetFormState();
        }

        #endregion

        #region Protected

        /// <summary>
        /// If the page has already failed validation, args is left as the validator set it and the
        /// session comparison is skipped. Otherwise the typed text is compared to the captcha text
        /// stored in session, case-insensitively; a missing session or stored value fails the
        /// check.
        /// </summary>
        protected void CaptchaValServerValidate(object source, ServerValidateEventArgs args)
        {
            if (!UcPage.IsValid)
            {
                return;
            }

            HttpContext context = HttpContext.Current;

            if ((context.Session != null) && (context.Session[SessionKeys.Captcha] != null))
            {
                // Both sides are HTML-encoded before the invariant-culture, case-insensitive
                // comparison, so "aB3" typed matches "Ab3" stored.
                args.IsValid = string.Equals(context.Server.HtmlEncode(CaptchaField.Text),
                                             context.Server.HtmlEncode(context.Session[SessionKeys.Captcha].ToString()),
                                             StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                args.IsValid = false;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Redirects only when the page is valid and the subclass has already set CurrentFormState
        /// to Saved during its own submit handling. In every other case the form stays on the page
        /// and SetFormState refreshes the labels.
        /// </summary>
        public virtual void SubmitClick(object sender, EventArgs e)
        {
            if (UcPage.IsValid && CurrentFormState == FormState.Saved)
            {
                // The sender must be a Button. Its CommandName picks the target URL, and its
                // CommandArgument is used only by the Select command.
                Button button = (Button)sender;
                if (button == null)
                {
                    return;
                }

                // Response.Redirect ends the response, so SetFormState below is reached only when
                // no redirect URL resolves.
                Redirect(button.CommandName, button.CommandArgument);
            }

            SetFormState();
        }

        /// <summary>
        /// Leaves the page by the cancel button's command (normally Cancel or Exit) without
        /// checking page validity or form state.
        /// </summary>
        public virtual void CancelButtonClick(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (button == null)
            {
                return;
            }

            Redirect(button.CommandName, button.CommandArgument);
        }

        public virtual void ClearClick(object sender, EventArgs e)
        {
            ClearFormControls(FieldSet);
        }

        #endregion

        /// <summary>
        /// An empty resolved URL leaves the request on the current page instead of redirecting.
        /// </summary>
        private void Redirect(string commandName, string commandArgument)
        {
            string redirectUrl = GetRedirectUrl(commandName, commandArgument);
            if (string.IsNullOrEmpty(redirectUrl))
            {
                return;
            }

            HttpContext.Current.Response.Redirect(redirectUrl);
        }

        /// <summary>
        /// Maps a FormCommand name to one of the navigation URLs. New, any unknown name, or an
        /// empty result falls back to SelectUrl and then NextUrl. If none of those is set, the
        /// result is an empty string.
        /// </summary>
        public string GetRedirectUrl(string commandName, string commandArgument)
        {
            StringBuilder redirectUrl = null;

            switch (commandName)
            {
                case FormCommand.Select:
                    // Select splices the command argument into the file name: SelectUrl
                    // "Detail.aspx" with argument "42" gives "Detail42.aspx".
                    redirectUrl = new StringBuilder(GetRedirectFilename(SelectUrl, commandArgument));
                    break;
                case FormCommand.Next:
                    redirectUrl = new StringBuilder(NextUrl);
                    break;
                case FormCommand.Previous:
                    redirectUrl = new StringBuilder(PreviousUrl);
                    break;
                // New picks no URL on purpose, so it resolves through the fallback below.
                case FormCommand.New:
                    break;
                case FormCommand.Link:
                    redirectUrl = new StringBuilder(LinkUrl);
                    break;
                case FormCommand.Cancel:
                    redirectUrl = new StringBuilder(CancelUrl);
                    break;
                case FormCommand.Exit:
                    redirectUrl = new StringBuilder(ReturnUrl);
                    break;
            }

            if ((redirectUrl == null) || (redirectUrl.Length == 0))
            {
                // new StringBuilder(null) gives an empty builder, so an empty string comes back
                // when no URL is set.
                redirectUrl = new StringBuilder(SelectUrl ?? NextUrl);
            }

            return redirectUrl.ToString();
        }

        /// <summary>
        /// Inserts argument just before the last '.' in the whole string: "~/Items/View.aspx" with
        /// "7" gives "~/Items/View7.aspx". A name with no dot comes back unchanged and the argument
        /// is dropped. An empty argument or filename returns filename as-is.
        /// </summary>
        private static string GetRedirectFilename(string filename, string argument)
        {
            if (string.IsNullOrEmpty(argument) || string.IsNullOrEmpty(filename))
            {
                return filename;
            }

            int extensionIndex = filename.LastIndexOf('.');
            string newFilename = extensionIndex < 0 ? filename : filename.Insert(extensionIndex, argument);

            return newFilename;
        }

        /// <summary>
        /// Disables every WebControl under each container and then hides the container itself. Null
        /// entries are skipped.
        /// </summary>
        public static void DisableControls(IEnumerable<Control> controls)
        {
            foreach (Control control in controls)
            {
                if (control != null)
                {
                    DisableChildControls(control);

                    control.Visible = false;
                }
            }
        }

        /// <summary>
        /// Recursively sets Enabled = false on every WebControl descendant; the control passed in
        /// keeps its own state. Plain HTML controls are not WebControls and are left alone, though
        /// their descendants are still visited.
        /// </summary>
        public static void DisableChildControls(Control control)
        {
            if (control == null)
            {
                return;
            }

            foreach (Control childControl in control.Controls)
            {
                if (childControl != null)
                {
                    if (childControl is WebControl)
                    {
                        WebControl childWebControl = (WebControl)childControl;

                        childWebControl.Enabled = false;
                    }

                    if (childControl.Controls.Count > 0)
                    {
                        DisableChildControls(childControl);
                    }
                }
            }
        }

        /// <summary>
        /// Class whose public static fields, including inherited ones, name the valid validation
        /// keys. It defaults to FormValidationKeys the first time a lookup runs without it set.
        /// </summary>
        public Type FormValKeysType { private get; set; }

        /// <summary>
        /// Recursively finds every RegularExpressionValidator under control and fills it from the
        /// validation definition named by its ID. Only the exact type matches, so subclasses of the
        /// validator are skipped.
        /// </summary>
        protected void SetRegularExpressions(Control control)
        {
            if (control == null)
            {
                return;
            }

            if (FormValKeysType == null)
            {
                FormValKeysType = typeof(FormValidationKeys);
            }

            foreach (Control childControl in control.Controls)
            {
                if (childControl != null)
                {
                    if (childControl.GetType() == typeof(RegularExpressionValidator))
                    {
                        RegularExpressionValidator regExpVal = childControl as RegularExpressionValidator;
                        if (regExpVal != null)
                        {
                            // An ID without "RegExpVal" gives IndexOf = -1, and Substring then
                            // throws ArgumentOutOfRangeException. An ID that starts with the
                            // suffix yields an empty name and reaches the explicit exception
                            // below.
                            string formValKeyName = regExpVal.ID.Substring(0, regExpVal.ID.IndexOf(RegExpSuffix));
                            if (!string.IsNullOrEmpty(formValKeyName))
                            {
                                // Only the first letter is upper-cased: "emailAddressRegExpVal"
                                // looks up the static field "EmailAddress". GetField is
                                // case-sensitive here.
                                formValKeyName = formValKeyName.Substring(0, 1).ToUpper() + formValKeyName.Substring(1);
                                
                                const BindingFlags bindingFlags = BindingFlags.Default
                                                                  | BindingFlags.Static
                                                                  | BindingFlags.Public
                                                                  | BindingFlags.FlattenHierarchy;

                                // Only the field's existence and Name matter; its value is never
                                // read, so the field name itself is the store key.
                                FieldInfo fieldInfo = FormValKeysType.GetField(formValKeyName, bindingFlags);
                                if (fieldInfo != null)
                                {
                                    if (!string.IsNullOrEmpty(fieldInfo.Name))
                                    {
                                        ApplyFormValToRegExp(_formValEm.SelectChildByKey(fieldInfo.Name), regExpVal);
                                    }
                                }
                                else
                                {
                                    // An ID with no matching key field stops page load with an
                                    // exception, unlike PopulateDropDownsFromFormVals, which skips
                                    // such controls.
                                    throw new Exception(string.Format("FormValidationKey '{0}' is not set.", formValKeyName));
                                }
                            }
                            else
                            {
                                throw new Exception(string.Format("RegExpVal '{0}' does not appear to have a FormValKey.", regExpVal.ID));
                            }
                        }
                    }

                    if (childControl.Controls != null)
                    {
                        if ((childControl.Controls != null) && (childControl.Controls.Count > 0))
                        {
                            SetRegularExpressions(childControl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies one validation definition onto a validator. The pattern and tooltip are always
        /// overwritten. An ErrorMessage already set in markup is kept. The display Text falls back
        /// to "*". A null definition leaves the validator untouched.
        /// </summary>
        public static void ApplyFormValToRegExp(FormValidationsFormValidation formVal, RegularExpressionValidator regExpVal)
        {
            if (formVal == null)
            {
                return;
            }

            regExpVal.ValidationExpression = formVal.ValidationExpression;

            if (string.IsNullOrEmpty(regExpVal.ErrorMessage))
            {
                regExpVal.ErrorMessage = formVal.Message;
            }

            regExpVal.ToolTip = formVal.Message;

            regExpVal.Text = DefaultRegExpTextCharacter;
            if (!string.IsNullOrEmpty(formVal.Text))
            {
                regExpVal.Text = formVal.Text;
            }

            // The validated control is looked up through the validator's parent, so both must sit
            // in the same naming container. A validator with no parent skips this step.
            if (regExpVal.Parent != null)
            {
                try
                {
                    // A target that exists but is not a WebControl fails this cast, and the error
                    // is rethrown with the target ID. A target that cannot be found simply gets no
                    // tooltip.
                    WebControl control = (WebControl)regExpVal.Parent.FindControl(regExpVal.ControlToValidate);
                    if ((control != null) && (string.IsNullOrEmpty(control.ToolTip)))
                    {
                        // The field's tooltip takes the validator's final ErrorMessage, which can
                        // be the markup text rather than the definition's message.
                        control.ToolTip = regExpVal.ErrorMessage;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Cannot find control to validate '{0}' in parent control. Exception: {1}",
                                                      regExpVal.ControlToValidate, ex.Message));
                }
            }
        }

        /// <summary>
        /// The title choices come from the "Title" definition's Values and get the standard
        /// placeholder entry first.
        /// </summary>
        protected void PopulateTitleDropDownList(DropDownList titleDropDownList)
        {
            PopulateDropDownListFromFormVal(titleDropDownList, FormValTitleKey, DropDownFirstText, DropDownFirstValue);
        }

        /// <summary>
        /// Lists every location with no filter: the entity's id field supplies item values and its
        /// key field supplies the display text.
        /// </summary>
        protected void PopulateLocationDropDownList(DropDownList locationDropDownList)
        {
            IEmBase<Locations, LocationsLocation> emLocations = new EmLocations();

            PopulateDropDownListFromEntity(emLocations, null, emLocations.IdFieldName, emLocations.KeyFieldName, locationDropDownList, DropDownFirstText, DropDownFirstValue);
        }

        /// <summary>
        /// Lists years from newest to oldest, relative to the current local year. With yearsInPast
        /// 2, yearsInFuture 1 and a current year of Y, the list is Y+1, Y, Y-1, Y-2, under a "Year"
        /// placeholder. Values and texts are the same strings.
        /// </summary>
        protected void PopulateYearDropDownList(DropDownList yearDropDownList, int yearsInPast, int yearsInFuture)
        {
            if (yearDropDownList != null)
            {
                // yearsInPast is negated here so AddYears moves backwards. Callers pass it as a
                // positive count.
                yearsInPast *= -1;

                List<string> yearsList = new List<string>();

                for (int i = DateTime.Now.AddYears(yearsInFuture).Year; i >= DateTime.Now.AddYears(yearsInPast).Year; i--)
                {
                    yearsList.Add(i.ToString());
                }

                PopulateDropDownList(yearDropDownList, yearsList, yearsList, "Year", DropDownFirstValue);
            }
        }

        /// <summary>
        /// Recursively fills each exact DropDownList whose ID holds "Field" after at least one
        /// character: "countryField" uses the key "country" as written, with no capitalisation and
        /// a case-sensitive lookup. IDs without a key part, and names with no matching key field,
        /// are skipped silently. These lists get no placeholder.
        /// </summary>
        protected void PopulateDropDownsFromFormVals(Control control)
        {
            if (control == null)
            {
                return;
            }

            if (FormValKeysType == null)
            {
                FormValKeysType = typeof(FormValidationKeys);
            }

            foreach (Control childControl in control.Controls)
            {
                if (childControl.GetType() == typeof(DropDownList))
                {
                    DropDownList dropDownList = (DropDownList)childControl;
                    int suffixIndex = (childControl.ID ?? string.Empty).IndexOf(FieldSuffix);
                    string formValKeyName = suffixIndex > 0 ? childControl.ID.Substring(0, suffixIndex) : null;
                    
                    if (string.IsNullOrEmpty(formValKeyName))
                    {
                        continue;
                    }

                    const BindingFlags bindingFlags = BindingFlags.Default
                                                      | BindingFlags.Static
                                                      | BindingFlags.Public
                                                      | BindingFlags.FlattenHierarchy;

                    FieldInfo fieldInfo = FormValKeysType.GetField(formValKeyName, bindingFlags);
                    if (fieldInfo == null)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(fieldInfo.Name))
                    {
                        PopulateDropDownListFromFormVal(dropDownList, fieldInfo.Name, null, null);
                    }
                }

                if (childControl.Controls.Count > 0)
                {
                    PopulateDropDownsFromFormVals(childControl);
                }
            }
        }

        /// <summary>
        /// Splits the definition's Values on commas and uses each piece as both value and text.
        /// Pieces are not trimmed and empty pieces are kept: "Mr, Mrs,,Dr" gives "Mr", " Mrs", ""
        /// and "Dr". An unknown key adds nothing at all, not even a placeholder.
        /// </summary>
        protected void PopulateDropDownListFromFormVal(DropDownList dropDownList, string formValKey,
                                                       string firstEntryText, string firstEntryValue)
        {
            if (dropDownList == null)
            {
                return;
            }

            FormValidationsFormValidation formVal = _formValEm.SelectChildByKey(formValKey);
            if (formVal != null)
            {
                List<string> texts = new List<string>();
                if (!string.IsNullOrEmpty(formVal.Values))
                {
                    texts.AddRange(formVal.Values.Split(new[] { ',' }));
                }

                PopulateDropDownList(dropDownList, texts, texts, firstEntryText, firstEntryValue);
            }
        }

        /// <summary>
        /// Same as the overload below, using the manager's default ordinal field and ascending
        /// order.
        /// </summary>
        protected static void PopulateDropDownListFromEntity<TParent, TChild>(IEmBase<TParent, TChild> emBase,
                                                                              string filterExpressions,
                                                                              string valueField, string textFields,
                                                                              DropDownList dropDownList,
                                                                              string firstEntryText,
                                                                              string firstEntryValue)
            where TParent : IDataEntities<TChild>
            where TChild : IDataEntity
        {
            PopulateDropDownListFromEntity(emBase, filterExpressions, valueField, textFields, dropDownList,
                                           firstEntryText, firstEntryValue, null, null);
        }

        /// <summary>
        /// Loads the entities matching filterExpressions and sorts them by the ordinal field, in
        /// place and reversed for Descending. Each entity then becomes one item: its valueField
        /// property gives the value, and its textFields properties, joined by spaces, give the
        /// text. With textFields "FirstName,LastName", an entity with Ann and Lee shows "Ann Lee";
        /// a null LastName shows just "Ann".
        /// </summary>
        protected static void PopulateDropDownListFromEntity<TParent, TChild>(IEmBase<TParent, TChild> emBase,
                                                                              string filterExpressions,
                                                                              string valueField, string textFields,
                                                                              DropDownList dropDownList,
                                                                              string firstEntryText,
                                                                              string firstEntryValue,
                                                                              string ordinalFieldName,
                                                                              string ordinalDirection)
            where TParent : IDataEntities<TChild>
            where TChild : IDataEntity
        {
            if (dropDownList == null)
            {
                return;
            }

            TParent dataEntities = emBase.SelectChildrenByFilterExpressions(filterExpressions);
            List<string> textList = new List<string>();
            List<string> valueList = new List<string>();

            if (!Equals(dataEntities, default(TParent)) && (dataEntities.Items != null))
            {
                // Array.Sort reorders the entity array held by dataEntities itself, not a copy
                // made here.
                Array.Sort(dataEntities.Items, new DataEntitiesDataEntityComparer<TChild>(ordinalFieldName ?? emBase.OrdinalFieldName));
                if (ordinalDirection == DcSortDirection.Descending)
                {
                    Array.Reverse(dataEntities.Items);
                }
                
                for (int i = 0; i < dataEntities.Items.Length; i++)
                {
                    TChild dataEntity = dataEntities.Items[i];
                    // Checked per item, so an empty valueField throws only when at least one
                    // entity is returned.
                    if (string.IsNullOrEmpty(valueField))
                    {
                        throw new Exception("valueField cannot be null");
                    }

                    PropertyInfo property = dataEntity.GetType().GetProperty(valueField);
                    // A missing value property adds a text but no value. The list counts then
                    // differ, and PopulateDropDownList falls back to a lone placeholder item.
                    if (property != null)
                    {
                        valueList.Add(property.GetValue(dataEntity, null).ToString());
                    }

                    StringBuilder stringBuilder = new StringBuilder();
                    foreach (string textField in textFields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (string.IsNullOrEmpty(textField))
                        {
                            throw new Exception("textField cannot be null");
                        }

                        property = dataEntities.Items[i].GetType().GetProperty(textField);
                        if (property != null)
                        {
                            object text = property.GetGetMethod().Invoke(dataEntity, null);
                            if (text != null)
                            {
                                // The separator goes only between non-null parts, so a missing
                                // middle field leaves no double space.
                                if (stringBuilder.Length > 0)
                                {
                                    stringBuilder.Append(" ");
                                }

                                stringBuilder.Append(text.ToString());
                            }
                        }
                    }

                    textList.Add(stringBuilder.ToString());
                }
            }

            PopulateDropDownList(dropDownList, valueList, textList, firstEntryText, firstEntryValue);
        }

        /// <summary>
        /// Items are appended to whatever the list already holds. With non-empty value and text
        /// lists of equal length, an optional placeholder (only when firstEntryText is set)
        /// precedes the pairs, matched by index. Otherwise exactly one item is added, built from
        /// the placeholder arguments, with null turned into an empty string.
        /// </summary>
        protected static void PopulateDropDownList(DropDownList dropDownList, List<string> valueList,
                                                   List<string> textList, string firstEntryText,
                                                   string firstEntryValue)
        {
            if (dropDownList != null)
            {
                if ((valueList != null) && (valueList.Count > 0)
                    && (textList != null) && (textList.Count > 0) && (valueList.Count == textList.Count))
                {
                    ListItem listItem = new ListItem();
                    if (!string.IsNullOrEmpty(firstEntryText))
                    {
                        listItem.Text = firstEntryText;
                        listItem.Value = firstEntryValue ?? string.Empty;
                        dropDownList.Items.Add(listItem);
                    }

                    for (int i = 0; i < valueList.Count; i++)
                    {
                        listItem = new ListItem {Value = valueList[i], Text = textList[i]};
                        dropDownList.Items.Add(listItem);
                    }
                }
                else
                {
                    // The empty case still adds an item, so the list always has something to show
                    // even when no text was given.
                    ListItem listItem = new ListItem {Value = (firstEntryValue ?? string.Empty), Text = (firstEntryText ?? string.Empty)};
                    dropDownList.Items.Add(listItem);
                }
            }
        }

        /// <summary>
        /// Only direct children of control are checked; extenders nested deeper are not reached.
        /// Each extender's target text box is found in the same container and gets a browser-side
        /// readonly attribute. The TextBox.ReadOnly property is left unset, so the date the
        /// calendar writes into the box is still posted back and read.
        /// </summary>
        protected static void SetCalendarExtenderFieldsReadOnly(Control control)
        {
            if (control == null)
            {
                return;
            }

            foreach (Control childControl in control.Controls)
            {
                if (childControl.GetType() == typeof(CalendarExtender))
                {
                    CalendarExtender calendarExtender = (CalendarExtender)childControl;

                    Control textBoxControl =
                        control.FindControl(calendarExtender.TargetControlID);
                    if (textBoxControl != null)
                    {
                        ((WebControl)textBoxControl).Attributes.Add(HtmlTextWriterAttribute.ReadOnly.ToString(),true.ToString());
                    }
                }
            }
        }

        #endregion

        #region Search Date Time

        /// <summary>
        /// Turns a date picked in a control into a UTC search bound. "from" moves it 1 ms back:
        /// 05-03-2020 00:00:00 becomes 04-03-2020 23:59:59.999. Any other toFrom value moves it to
        /// the end of that day: 05-03-2020 23:59:59.999. The shift happens in local time before
        /// ToUniversalTime. A blank or unparsed control gives DateTime.MinValue, which is returned
        /// without conversion.
        /// </summary>
        protected DateTime GetSearchDateTimeUtcFromControl(Control control, string toFrom)
        {
            DateTime dateUtc = DateTime.MinValue;

            DateTime date = WebUtils.GetValueFromControlAsDateTime(control);
            if (date != DateTime.MinValue)
            {
                if (toFrom == DateFromKey)
                {
                    date = date.AddMilliseconds(-1);
                }
                else
                {
                    date = date.AddDays(1);
                    date = date.AddMilliseconds(-1);
                }
            }

            if (date != DateTime.MinValue)
            {
                dateUtc = date.ToUniversalTime();
            }

            return dateUtc;
        }

        #endregion

        #region ShowLabel Content

        /// <summary>
        /// Hides all four status labels, then shows just the one that matches CurrentFormState.
        /// Content text replaces a label's markup text only when non-empty. Edit and Blank (also
        /// any unknown state) also set the submit caption; Saved and Error leave it as it was.
        /// </summary>
        protected void SetFormState()
        {
            if (BlankContentLabel != null)
            {
                BlankContentLabel.Visible = false;
            }

            if (SavedContentLabel != null)
            {
                SavedContentLabel.Visible = false;
            }

            if (EditContentLabel != null)
            {
                EditContentLabel.Visible = false;
            }

            if (ErrorContentLabel != null)
            {
                ErrorContentLabel.Visible = false;
            }

            switch (CurrentFormState)
            {
                case FormState.Saved:
                    if (SavedContentLabel != null)
                    {
                        if (!string.IsNullOrEmpty(SavedContent))
                        {
                            SavedContentLabel.Text = SavedContent;
                        }

                        SavedContentLabel.Visible = true;
                    }
                    break;
                case FormState.Edit:
                    if (EditContentLabel != null)
                    {
                        if (!string.IsNullOrEmpty(EditContent))
                        {
                            EditContentLabel.Text = EditContent;
                        }

                        EditContentLabel.Visible = true;
                    }

                    SetSubmitButtonText(SubmitButtonEditText);
                    break;
                case FormState.Error:
                    if (ErrorContentLabel != null)
                    {
                        if (!string.IsNullOrEmpty(ErrorContent))
                        {
                            ErrorContentLabel.Text = ErrorContent;
                        }

                        ErrorContentLabel.Visible = true;
                    }
                    break;
                default:
                    if (BlankContentLabel != null)
                    {
                        if (!string.IsNullOrEmpty(BlankContent))
                        {
                            BlankContentLabel.Text = BlankContent;
                        }

                        BlankContentLabel.Visible = true;
                    }

                    SetSubmitButtonText(SubmitButtonBlankText);
                    break;
            }

            // The free-form message label is independent of the form state and shows only when
            // Message is non-empty.
            if (MessageContentLabel != null)
            {
                MessageContentLabel.Visible = false;

                if (!string.IsNullOrEmpty(Message))
                {
                    MessageContentLabel.Text = Message;
                    MessageContentLabel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Caption priority is the state-specific text, then the general SubmitButtonText; with
        /// neither set, the button keeps its current text.
        /// </summary>
        private void SetSubmitButtonText(string submitButtonText)
        {
            if (SubmitButton == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(submitButtonText))
            {
                SubmitButton.Text = submitButtonText;
            }
            else if (!string.IsNullOrEmpty(SubmitButtonText))
            {
                SubmitButton.Text = SubmitButtonText;
            }
        }

        public System.Web.UI.WebControls.Label MessageContentLabel { get; set; }
        public string Message { get; set; }
        public string BlankContent { get; set; }
        public string SavedContent { get; set; }
        public string EditContent { get; set; }
        public string ErrorContent { get; set; }

        #endregion

        #region Navigation

        /// <summary>
        /// CancelUrl and ReturnUrl fall back on each other, so one value set serves both Cancel and
        /// Exit. The fallback reads the other backing field directly, so it never recurses.
        /// </summary>
        public string CancelUrl
        {
            get { return _cancelUrl ?? _returnUrl; }
            set { _cancelUrl = value; }
        }

        public string RedirectUrl
        {
            get { return _redirectUrl; }
            set { _redirectUrl = value; }
        }

        public string ReturnUrl
        {
            get { return _returnUrl ?? _cancelUrl; }
            set { _returnUrl = value; }
        }

        /// <summary>
        /// LinkUrl falls back to the select URL only, one step; it does not go on to the next URL.
        /// </summary>
        public string LinkUrl
        {
            get { return _linkUrl ?? _selectUrl; }
            set { _linkUrl = value; }
        }

        /// <summary>
        /// SelectUrl and NextUrl fall back on each other, which makes the SelectUrl ?? NextUrl
        /// fallback in GetRedirectUrl yield whichever of the two is set.
        /// </summary>
        public string SelectUrl
        {
            get { return _selectUrl ?? _nextUrl; }
            set { _selectUrl = value; }
        }

        public string NextUrl
        {
            get { return _nextUrl ?? _selectUrl; }
            set { _nextUrl = value; }
        }

        /// <summary>
        /// PreviousUrl falls back to the next URL, one step.
        /// </summary>
        public string PreviousUrl
        {
            get { return _previousUrl ?? _nextUrl; }
            set { _previousUrl = value; }
        }

        #endregion

        #region Submit Button

        public string FormTitle { get; set; }
        public Button SubmitButton { get; set; }
        public string SubmitButtonText { get; set; }
        public string SubmitButtonBlankText { get; set; }
        public string SubmitButtonEditText { get; set; }

        #endregion

        #region Captcha

        public CaptchaControl CaptchaControl { get; set; }
        public HtmlGenericControl CaptchaRow { get; set; }
        public HtmlGenericControl CaptchaImageRow { get; set; }
        public TextBox CaptchaField { get; set; }
        public CustomValidator CaptchaVal { get; set; }

        #endregion

        #region FormWindowView Implementation

        public Page UcPage { get; set; }
        public HtmlGenericControl FieldSet { get; set; }
        public Label BlankContentLabel { get; set; }
        public Button CancelButton { get; set; }
        public Button ClearButton { get; set; }
        public Label EditContentLabel { get; set; }
        public Label ErrorContentLabel { get; set; }
        public HtmlGenericControl FormTitleLegend { get; set; }
        public Label SavedContentLabel { get; set; }
        public ValidationSummary ValSum { get; set; }
        /// <summary>
        /// Compared with the FormState values in SetFormState and SubmitClick; a value matching
        /// none of them behaves as Blank.
        /// </summary>
        public string CurrentFormState { get; set; }
        public string DropDownFirstText { get; set; }
        public string DropDownFirstValue { get; set; }
        public string DropDownNoValuesText { get; set; }

        #endregion

        protected void ClearForm()
        {
            ClearFormControls(FieldSet);
        }

        /// <summary>
        /// Recursively gives exact-type TextBox controls a 100px default width and a 200-character
        /// MaxLength when theirs are unset. TextBox subclasses are not matched because the type
        /// test is exact.
        /// </summary>
        protected void SetTextBoxMaxLength(Control control)
        {
            if (control == null)
            {
                return;
            }

            foreach (Control childControl in control.Controls)
            {
                if (ReferenceEquals(childControl.GetType(), typeof(TextBox)))
                {
                    TextBox textBox = (TextBox)childControl;

                    // Unit.Empty means no width was set in markup or code; an explicit width of
                    // any size is left alone.
                    if (textBox.Width == Unit.Empty)
                    {
                        textBox.Width = DefaultBoxWidth;
                    }

                    if (textBox.MaxLength <= 0)
                    {
                        textBox.MaxLength = DefaultBoxMaxLength;
                    }
                }

                if (childControl.Controls.Count > 0)
                {
                    SetTextBoxMaxLength(childControl);
                }
            }
        }

        /// <summary>
        /// Recursively resets field values under control by exact type. Text boxes are emptied,
        /// list selections are cleared with SelectedIndex -1, and check boxes are unticked.
        /// RadioButton derives from CheckBox but is a different type, so it is not matched by the
        /// exact CheckBox test. Child controls are visited even after their parent is reset.
        /// </summary>
        protected void ClearFormControls(Control control)
        {
            if (control == null)
            {
                return;
            }

            foreach (Control childControl in control.Controls)
            {
                if (childControl.GetType() == typeof(TextBox))
                {
                    ((TextBox)childControl).Text = string.Empty;
                }
                else if (childControl.GetType() == typeof(DropDownList))
                {
                    ((DropDownList)childControl).SelectedIndex = -1;
                }
                else if (childControl.GetType() == typeof(RadioButtonList))
                {
                    ((RadioButtonList)childControl).SelectedIndex = -1;
                }
                else if (childControl.GetType() == typeof(CheckBox))
                {
                    ((CheckBox)childControl).Checked = false;
                }

                if (childControl.Controls.Count > 0)
                {
                    ClearFormControls(childControl);
                }
            }
        }
    }
}
