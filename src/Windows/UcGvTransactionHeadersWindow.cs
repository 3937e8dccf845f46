using System;
using System.Text;
using System.Web.UI.WebControls;
using FenviTec.Common.UI;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Transaction Headers grid view custo settings.
    /// </summary>
    public class UcGvTransactionHeadersWindow : UcGvWindow<TransactionHeaders, TransactionHeadersTransactionHeader>
    {
        /// <summary>Is the search to be personalised.</summary>
        public bool Personalise { get; set; }

        #region Page Controls
        /// <summary>Get or sets the title drop down list.</summary>
        public DropDownList TitleField { get; set; }

        /// <summary>Get or sets the name filter text box.</summary>
        public TextBox NameField { get; set; }

        /// <summary>Get or sets the surname filter text box.</summary>
        public TextBox SurnameField { get; set; }

        /// <summary>Get or sets the location drop down list.</summary>
        public DropDownList LocationField { get; set; }

        /// <summary>Get or sets the date from text box.</summary>
        public TextBox DateFromField { get; set; }

        /// <summary>Get or sets the date to text box.</summary>
        public TextBox DateToField { get; set; }
        #endregion Page Controls

        /// <summary>
        /// Loads the manager.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        public override void OnInit(object sender, EventArgs e)
        {
            // Temporary set here to avoid having to override the control class.
            Em = new EmTransactionHeaders();
            // The lists are filled after the base init on every request, postbacks included.
            base.OnInit(sender, e);
            PopulateTitleDropDownList(TitleField);
            PopulateLocationDropDownList(LocationField);
        }

        public override void OnLoad(object sender, EventArgs e)
        {
            base.OnLoad(sender, e); 
            // User can choose date.
            DateFromField.Attributes.Add("ReadOnly", "true");
            DateToField.Attributes.Add("ReadOnly", "true");
        }

        /// <summary>
        /// Set filter expressions for filtering the dataset.
        /// </summary>
        protected override void SetFilterExpressions()
        {
            // Clauses are joined with " and " only when one already precedes them. With no
            // personalisation and no fields set, FilterExpressions becomes an empty string.
            StringBuilder filterText = new StringBuilder();
            // If personalise use the logged in user.
            if (Personalise)
            {
                var auth = new Authentication();
                // Use the person attached to the current order.
                int personId = auth.GetPersonId();
                // A person ID of 0 means no person is attached. The search throws rather than run
                // without the PersonID clause.
                if (personId != 0)
                {
                    filterText.AppendFormat("PersonID={0}", personId);
                }
                else
                {
                    throw new Exception("UserID cannot be found.");
                }
            }

            string title = WebUtils.GetValueFromControlAsString(TitleField);
            // Both empty and "0" count as no title selected.
            if (!string.IsNullOrEmpty(title) && title != "0")
            {
                if (filterText.Length > 0)
                {
                    filterText.Append(" and ");
                }
                filterText.AppendFormat("Title = {0}", title);
            }
            string name = WebUtils.GetValueFromControlAsString(NameField);
            if (!string.IsNullOrEmpty(name))
            {
                if (filterText.Length > 0)
                {
                    filterText.Append(" and ");
                }
                // Text values are quoted and passed through EscapeFilterValue.
                filterText.AppendFormat("Name = '{0}'", EscapeFilterValue(name));
            }
            string surname = WebUtils.GetValueFromControlAsString(SurnameField);
            if (!string.IsNullOrEmpty(surname))
            {
                if (filterText.Length > 0)
                {
                    filterText.Append(" and ");
                }
                filterText.AppendFormat("Surname = '{0}'", EscapeFilterValue(surname));
            }
            int location = WebUtils.GetValueFromControlAsInt(LocationField);
            // A location of 0 counts as no selection.
            if (location != 0)
            {
                if (filterText.Length > 0)
                {
                    filterText.Append(" and ");
                }
                filterText.AppendFormat("LocationID = {0}", location);
            }
            DateTime dateTime = GetSearchDateTimeUtcFromControl(DateFromField, DateFromKey);
            // DateTime.MinValue is the no-date value here, so an empty date field adds no clause.
            // The bound is strict: a transaction exactly at the from time is left out.
            if (dateTime != DateTime.MinValue)
            {
                if (filterText.Length > 0)
                {
                    filterText.Append(" and ");
                }
                filterText.AppendFormat("TransactionDateTime > {0}", dateTime);
            }
            dateTime = GetSearchDateTimeUtcFromControl(DateToField, DateToKey);
            if (dateTime != DateTime.MinValue)
            {
                if (filterText.Length > 0)
                {
                    filterText.Append(" and ");
                }
                // This upper bound is also strict.
                filterText.AppendFormat("TransactionDateTime < {0}", dateTime);
            }
            FilterExpressions = filterText.ToString();
        }
    }
}
