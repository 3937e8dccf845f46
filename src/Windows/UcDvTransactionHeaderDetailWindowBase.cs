/*
 * Shows one transaction header in a detail window together with a grid of its transactions. OnLoad
 * wires the grid's data source and row events. The data source is handed the GvEm entity manager,
 * and when selecting it receives a filter, built by SetFilterExpressions, that matches GvEm's key
 * field to the header's invoice number. As rows bind, units and amounts are summed into two fields
 * and written into the footer labels. Label and drop-down properties are optional, and each lookup
 * or fill runs only for those that are set.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvTransactionHeaderDetailWindowBase<TParent, TChild, TDetailParent, TDetailChild> :
        UcDvWindow<TParent, TChild>
        where TParent : ITransactionHeaders<TChild>
        where TChild : ITransactionHeadersTransactionHeader
        where TDetailParent : IDataEntities<TDetailChild>
        where TDetailChild : IDataEntity
    {
        /// <summary>
        /// IDs of the labels that are looked up in the grid's footer row to show the totals.
        /// </summary>
        private const string TotalUnitsLabel = "TotalUnitsLabel";
        private const string TotalAmountLabel = "TotalAmountLabel";
        /// <summary>
        /// Running totals for the current binding. They begin at zero because the control is
        /// created afresh for each request, and _totalUnits relies on the field's default value.
        /// </summary>
        private decimal _totalAmount;
        private decimal _totalUnits;

        public DropDownList TranStatusIDField { get; set; }
        public Label TransStatusLabel { get; set; }
        public TextBox TransactionDateField { get; set; }
        public Label TransactionDateLabel { get; set; }
        public TextBox StartDateField { get; set; }
        public Label StartDateLabel { get; set; }
        public DropDownList OrgIDField { get; set; }
        public Label OrgLabel { get; set; }
        public DropDownList PersonIDField { get; set; }
        public Label PersonLabel { get; set; }
        public DropDownList DelOrgIDField { get; set; }
        public Label DelOrgLabel { get; set; }
        public DropDownList DelPersonIDField { get; set; }
        public Label DelPersonLabel { get; set; }
        public ObjectDataSource GvDataSource { get; set; }
        public GridView GvControl { get; set; }
        /// <summary>
        /// Entity manager for the grid's rows. The derived class assigns it in its constructor, and
        /// the data source and filter code read it, so it must be set before the grid binds.
        /// </summary>
        public IEmBase<TDetailParent, TDetailChild> GvEm;

        public UcDvTransactionHeaderDetailWindowBase()
        {
            _totalAmount = 0;
        }

        public override void OnLoad(object sender, EventArgs e)
        {
            // Handlers are attached only for the controls that were assigned, so a window without
            // a grid skips this wiring.
            if (GvDataSource != null)
            {
                GvDataSource.ObjectCreating +=
                    GvDataSourceObjectCreating;
                GvDataSource.Selecting +=
                    GvDataSourceObjectSelecting;
            }

            if (GvControl != null)
            {
                GvControl.RowDataBound +=
                    GridViewRowDataBound;
                GvControl.RowCommand +=
                    GvControlRowCommand;
            }

            base.OnLoad(sender, e);
        }

        protected override void PopulateSelectedForeignValues()
        {
            // When the lookup yields the default value of TChild, no further lookups run and every
            // label keeps its text.
            var entity = Em.SelectChildById(SelectedValue);

            if (Equals(entity, default(TChild)))
                return;

            // Each label is filled from its own lookup: OrgID and DelOrgID resolve to organisation
            // names, and PersonID and DelPersonID resolve to person names. An ID with no matching
            // record leaves that label as it was.
            if (OrgLabel != null)
            {
                var emOrganisations =
                    new EmBase<Organisations, OrganisationsOrganisation>();
                var entityOrganisation =
                    emOrganisations.SelectChildById(entity.OrgID);
                if (entityOrganisation != null)
                    OrgLabel.Text = entityOrganisation.OrganisationName;
            }

            if (PersonLabel != null)
            {
                var emPeople =
                    new EmBase<People, PeoplePerson>();
                var entityPerson =
                    emPeople.SelectChildById(entity.PersonID);
                if (entityPerson != null)
                    PersonLabel.Text = entityPerson.Name;
            }

            if (DelOrgLabel != null)
            {
                var emOrganisations =
                    new EmBase<Organisations, OrganisationsOrganisation>();
                var entityOrganisation =
                    emOrganisations.SelectChildById(entity.DelOrgID);
                if (entityOrganisation != null)
                    DelOrgLabel.Text = entityOrganisation.OrganisationName;
            }

            if (DelPersonLabel != null)
            {
                var emPeople =
                    new EmBase<People, PeoplePerson>();
                var entityPerson =
                    emPeople.SelectChildById(entity.DelPersonID);
                if (entityPerson != null)
                    DelPersonLabel.Text = entityPerson.Name;
            }
        }

        protected override void PopulateDropDownsFromEntityManagers()
        {
            // Each drop-down that is present is filled from a fresh organisation or people
            // manager, passing the manager's ID and ordinal field names, DropDownFirstText and the
            // value "0".
            if (OrgIDField != null)
            {
                var emOrganisations =
                    new EmOrganisations();
                PopulateDropDownListFromEntity(emOrganisations,
                                               null,
                                               emOrganisations.IdFieldName,
                                               emOrganisations.OrdinalFieldName,
                                               OrgIDField, DropDownFirstText, "0");
            }
            if (DelOrgIDField != null)
            {
                var emOrganisations =
                    new EmOrganisations();
                PopulateDropDownListFromEntity(emOrganisations,
                                               null,
                                               emOrganisations.IdFieldName,
                                               emOrganisations.OrdinalFieldName,
                                               DelOrgIDField, DropDownFirstText, "0");
            }

            if (PersonIDField != null)
            {
                var emPeople =
                    new EmPeople();
                PopulateDropDownListFromEntity(emPeople,
                                               null,
                                               emPeople.IdFieldName,
                                               emPeople.OrdinalFieldName,
                                               PersonIDField, DropDownFirstText, "0");
            }
            if (DelPersonIDField != null)
            {
                var emPeople =
                    new EmPeople();
                PopulateDropDownListFromEntity(emPeople,
                                               null,
                                               emPeople.IdFieldName,
                                               emPeople.OrdinalFieldName,
                                               DelPersonIDField, DropDownFirstText, "0");
            }
        }

        private void GvDataSourceObjectCreating(object sender,
                                                ObjectDataSourceEventArgs e)
        {
            // Makes the ObjectDataSource call its select method on GvEm instead of creating its
            // own object, so rows come from the manager chosen by the derived class.
            e.ObjectInstance = GvEm;
        }


        private void GvDataSourceObjectSelecting(object sender,
                                                 ObjectDataSourceSelectingEventArgs e)
        {
            // SetFilterExpressions overwrites FilterExpressions, so the current value is saved
            // here and restored at the end. The grid gets the invoice filter while the window's
            // own filter state is left as it was.
            var filterExpressions = FilterExpressions;
            SetFilterExpressions();
            var inputParams = e.InputParameters;
            // On every select, the sort parameters come from GvEm and the filter parameter comes
            // from the invoice filter.
            inputParams[SortExpressionKey] = GvEm.OrdinalFieldName;
            inputParams[SortDirectionKey] = GvEm.OrdinalSortDirection;
            inputParams[FilterExpressionsKey] = FilterExpressions;
            FilterExpressions = filterExpressions;
        }

        protected void GridViewRowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Data rows bind before the footer, so by the footer row both sums cover every data
            // row bound in this pass.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Units and Amount are read by name from each row's data item, and a null value
                // counts as zero. For rows with units 2 and 3.5, the footer shows 5.5000.
                _totalUnits += Convert.ToDecimal(DataBinder.Eval(e.Row.DataItem, "Units"));
                _totalAmount += Convert.ToDecimal(DataBinder.Eval(e.Row.DataItem, "Amount"));
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // Missing footer labels are skipped, and totals are shown with four decimal
                // places.
                var totalUnitsLabel = (Label)e.Row.FindControl(TotalUnitsLabel);
                if (totalUnitsLabel != null)
                    totalUnitsLabel.Text = string.Format("{0:F4}", _totalUnits);

                var totalAmountLabel = (Label)e.Row.FindControl(TotalAmountLabel);
                if (totalAmountLabel != null)
                    totalAmountLabel.Text = string.Format("{0:F4}", _totalAmount);
            }
        }

        protected void GvControlRowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Row commands are handed to a transactions grid window given the same link URL and
            // link filter, so commands here behave as they do in that window.
            var transactions = new UcGvTransactionsWindow
                                   {
                                       LinkUrl = LinkUrl,
                                       LinkUrlFilterExpressions = LinkUrlFilterExpressions
                                   };
            transactions.GvControlRowCommand(sender, e);
        }

        protected override void SetFilterExpressions()
        {
            var expressions = new StringBuilder();
            var emheader = new EmTransactionHeaders();
            // Filters on the header's InvoiceNo: with a key field named InvoiceNo and invoice
            // 1042, the expression is InvoiceNo=1042. If no header matches, the expression is
            // empty.
            var entity = emheader.SelectChildById(SelectedValue);

            if (entity != null)
            {
                if (expressions.Length > 0)
                    expressions.Append(" and ");
                expressions.AppendFormat("{0}={1}", GvEm.KeyFieldName, entity.InvoiceNo);
            }

            FilterExpressions = expressions.ToString();
        }
    }
}
