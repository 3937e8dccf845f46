/*
 * Provides a grid search window over people. OnInit sets the data manager and fills the title list
 * before the base initialisation runs. SetFilterExpressions reads each search control and turns
 * the non-empty ones into comparison clauses joined by " and ". The resulting string is stored in
 * FilterExpressions.
 */
namespace FenviTec.Publisher.WebUI.Windows
{
    using System;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using FenviTec.Publisher.Data.DataEntities;
    using FenviTec.Publisher.Data.DataManagers;
    using FenviTec.Common.Web.UI;

    /// <summary>
    /// Represents a general functionnality for a "Search on Gridview" html window.
    /// </summary>
    public class UcGvPeopleEditWindow : UcGvWindow<People, PeoplePerson>
    {
        #region Public properties

        /// <summary>
        /// The page assigns these controls. Only this class reads them, through the private
        /// getters.
        /// </summary>
        public DropDownList TitleField { private get; set; }
        public TextBox NameField { private get; set; }
        public TextBox SurnameField { private get; set; }
        public TextBox DateRegisteredFrom { private get; set; }
        public TextBox DateRegisteredTo { private get; set; }
        public DropDownList ActiveField { private get; set; }
        public DropDownList DirectDebitSetupField { private get; set; }
        public DropDownList ReceiveEmailField { private get; set; }

        #endregion

        #region Event handler

        /// <summary>
        /// Em is created and the title list is populated before base.OnInit is called.
        /// </summary>
        public override void OnInit(object sender, EventArgs e)
        {
            // initialise the Em
            Em = new EmPeople();

            // initialise the drop down list 
            PopulateDropDownListFromFormVal(TitleField, FormValTitleKey, DropDownFirstText, string.Empty);

            // call the base method 
            base.OnInit(sender,e);
        }

        /// <summary>
        /// The calendar fields inside GvControl are made read-only only after the base load has
        /// run.
        /// </summary>
        public override void OnLoad(object sender, EventArgs e)
        {
            // call the base method
            base.OnLoad(sender, e);

            // set the calendar extender for registred from and to field to readonly.
            UcFormWindow.SetCalendarExtenderFieldsReadOnly(GvControl);

        }

        #endregion

        #region protected methods

        /// <summary>
        /// Set the filter expressions to be applied on the SqlDataSource.
        /// </summary>
        protected override void SetFilterExpressions()
        {
            // A clause is preceded by " and " only when the builder already holds text, so the
            // first clause has no leading joiner.
            var strBuilder = new StringBuilder();

            string controlValue = null;

            // get the active setting
            controlValue = WebUtils.GetValueFromControlAsString(ActiveField);

            if (!String.IsNullOrEmpty(controlValue))
            {
                // The value is lowercased, so "True" becomes "Active = true".
                strBuilder.AppendFormat("Active = {0}", controlValue.ToLower());
            }

            // get the receive email setting
            controlValue = WebUtils.GetValueFromControlAsString(ReceiveEmailField);

            if (!String.IsNullOrEmpty(controlValue))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                strBuilder.AppendFormat("ReceiveEmail = {0}", controlValue.ToLower());
            }

            // get the direct debit setup setting
            controlValue = WebUtils.GetValueFromControlAsString(DirectDebitSetupField);

            if (!String.IsNullOrEmpty(controlValue))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                // DirectDebitSetup and Title values are inserted as given, without lowercasing or
                // quotes.
                strBuilder.AppendFormat("DirectDebitSetup = {0}", controlValue);
            }

            // get the Title
            controlValue = WebUtils.GetValueFromControlAsString(TitleField);

            if (!String.IsNullOrEmpty(controlValue))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                strBuilder.AppendFormat("Title = {0}", controlValue);
            }

            // get the Name
            controlValue = WebUtils.GetValueFromControlAsString(NameField);

            if (!String.IsNullOrEmpty(controlValue))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                // Text values are wrapped in single quotes and passed through EscapeFilterValue
                // first.
                strBuilder.AppendFormat("Name = '{0}'", EscapeFilterValue(controlValue));
            }

            // get the Surname
            controlValue = WebUtils.GetValueFromControlAsString(SurnameField);

            if (!String.IsNullOrEmpty(controlValue))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                strBuilder.AppendFormat("Surname = '{0}'", EscapeFilterValue(controlValue));
            }

            // set the date from filter
            var datefrom = GetSearchDateTimeUtcFromControl(DateRegisteredFrom, DateFromKey);

            // DateTime.MinValue means no start date was read, so no lower bound is added.
            // Otherwise the comparison is strictly greater than the formatted date.
            if (datefrom != DateTime.MinValue)
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                strBuilder.AppendFormat("RegisteredDateTime > {0}", datefrom);
            }

            // set the date to 
            var dateto = GetSearchDateTimeUtcFromControl(DateRegisteredTo, DateToKey);

            // The upper bound is added whenever the text box has any text, using whatever dateto
            // holds.
            if (!String.IsNullOrEmpty(DateRegisteredTo.Text))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(" and ");
                }

                strBuilder.AppendFormat("RegisteredDateTime < {0}", dateto);
            }

            // With no criteria the filter is an empty string. For example, Active "True" and Name
            // "abc" give "Active = true and Name = 'abc'".
            FilterExpressions = strBuilder.ToString();
        }

        #endregion
    }
}
