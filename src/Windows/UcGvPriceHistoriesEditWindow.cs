/*
 * Drives an editable grid of price histories by price code, filtered by optional drop-downs for
 * location, model number, category, sub-category, supplier, manufacturer, price and product.
 * OnInit fills each assigned drop-down from its entity manager and keeps that manager in a field.
 * SetFilterExpressions later reads the chosen values and joins them with " and " into
 * FilterExpressions, using those same fields. A location change rebinds the grid unless a row is
 * being edited or inserted.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using FenviTec.Common.Data.Constants;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{

    public class UcGvPriceHistoriesEditWindow : UcGvWindow<PriceHistoriesPriceCode, PriceHistoriesPriceHistoryPriceCode>
    {

        # region Fields

        /// <summary>
        /// Each manager is created in OnInit only when its drop-down is assigned, and
        /// SetFilterExpressions uses it under the same null check, so OnInit has to run before
        /// filtering.
        /// </summary>
        private EmProductCats _emProductCatDm;
        private EmProductSubCats _emProductSubCatDm;
        private EmSuppliers _emSupplierDm;
        private EmManufacturers _emManufacturerDm;
        private EmPrices _emPriceDm;
        private EmProducts _emProductDm;

        #endregion

        # region Properties

        /// <summary>
        /// These properties have private getters: outside code can only assign the controls, and
        /// only this class reads them.
        /// </summary>
        public DropDownList LocationField { private get; set; }

        /// <summary>
        /// OnInit does not populate ModelNoField; its value is only read for the ModelNo filter.
        /// </summary>
        public DropDownList ModelNoField { private get; set; }

        public DropDownList ProductCatField { private get; set; }

        public DropDownList ProductSubCatField { private get; set; }
        
       
        public DropDownList PriceField { private get; set; }

        public DropDownList ProductField { private get; set; }

        public DropDownList SupplierField { private get; set; }

        public DropDownList ManufacturerField { private get; set; }

         # endregion

        #region Methods

        public override void OnInit(Object sender, EventArgs e)
        {
            // The price-history manager is set before anything else, and base.OnInit is called
            // only after every assigned drop-down is filled.
            Em = new EmPriceHistoriesPriceCodes();
            
            if (LocationField != null)
            {
                PopulateLocationDropDownList(LocationField);
                // The handler is hooked up only when a location list is assigned, so without one a
                // selection change never triggers a rebind.
                LocationField.SelectedIndexChanged += LocationFieldSelectedIndexChanged;
            }

            if (ProductCatField != null)
            {
                _emProductCatDm = new EmProductCats();
                PopulateDropDownListFromEntity(_emProductCatDm, null, _emProductCatDm.IdFieldName, _emProductCatDm.TextFieldNames,
                    ProductCatField, DropDownFirstText, null);
            }

            if (ProductSubCatField != null)
            {
                _emProductSubCatDm = new EmProductSubCats();
                PopulateDropDownListFromEntity(_emProductSubCatDm, null, _emProductSubCatDm.IdFieldName, _emProductSubCatDm.TextFieldNames,
                    ProductSubCatField, DropDownFirstText, null);
            }

            if (SupplierField != null)
            {
                _emSupplierDm = new EmSuppliers();
                PopulateDropDownListFromEntity(_emSupplierDm, null, _emSupplierDm.IdFieldName, _emSupplierDm.TextFieldNames,
                    SupplierField, DropDownFirstText, null);
            }

            if (ManufacturerField != null)
            {
                _emManufacturerDm = new EmManufacturers();
                PopulateDropDownListFromEntity(_emManufacturerDm, null, _emManufacturerDm.IdFieldName, _emManufacturerDm.TextFieldNames,
                    ManufacturerField, DropDownFirstText, null);
            }

            if (PriceField != null)
            {
                _emPriceDm = new EmPrices();
                // Price is the one list whose values come from KeyFieldName instead of
                // IdFieldName, and the same key name is used in its filter clause.
                PopulateDropDownListFromEntity(_emPriceDm, null, _emPriceDm.KeyFieldName, _emPriceDm.TextFieldNames,
                    PriceField, DropDownFirstText, null);
            }

            if (ProductField != null)
            {
                _emProductDm = new EmProducts();
                PopulateDropDownListFromEntity(_emProductDm, null, _emProductDm.IdFieldName, _emProductDm.TextFieldNames,
                    ProductField, DropDownFirstText, null);
            }

            base.OnInit(sender, e);
        }

        
        #region Events

        /// <summary>
        /// Rebinding rebuilds the grid's rows, so it is skipped while any row is in edit or insert
        /// state, to keep that row's pending input.
        /// </summary>
        private void LocationFieldSelectedIndexChanged(object sender, EventArgs e)
        {
            // If there isn't a row thats in edit mode...
            bool editRowFound = false;
            foreach (GridViewRow row in GvControl.Rows)
            {
                // Alternating rows carry the Alternate flag alongside Edit or Insert, so both
                // combinations are tested; a state with other flags set as well, such as Selected,
                // doesn't match.
                if (row.RowState == (DataControlRowState.Alternate | DataControlRowState.Edit) ||
                    row.RowState == DataControlRowState.Edit ||
                    row.RowState == (DataControlRowState.Alternate | DataControlRowState.Insert) ||
                    row.RowState == DataControlRowState.Insert)
                {
                    editRowFound = true;
                }
            }
            if (!editRowFound)
                // ... re-bind the grid
                GvControl.DataBind();
        }
        #endregion

        /// <summary>
        /// Builds a filter from every assigned control that has a non-empty choice, joining the
        /// clauses with " and ". For location 3 and model AB'C it yields "&lt;location key&gt;=3
        /// and ModelNo LIKE 'AB''C'", where &lt;location key&gt; is
        /// EmLocations.ForeignKeyFieldName.
        /// </summary>
        protected override void SetFilterExpressions()
        {
            var filterExpression = new StringBuilder();

            if (LocationField != null)
            {
                int locationId = WebUtils.GetValueFromControlAsInt(LocationField);
                // An id of zero is treated as no choice and adds no clause.
                if (locationId != 0)
                {
                    // The separator is added only when a clause already exists, so the first
                    // clause has no leading " and ".
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    EmLocations emLocations = new EmLocations();
                    filterExpression.AppendFormat("{0}={1}",
                                                    emLocations.ForeignKeyFieldName,
                                                    locationId);
                }
            }

            if (ModelNoField != null)
            {
                var modelNo = WebUtils.GetValueFromControlAsString(ModelNoField);
                if (!string.IsNullOrEmpty(modelNo))
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    // Model number is compared with LIKE against the quoted text, while the id
                    // filters use "=" with unquoted numbers.
                    filterExpression.AppendFormat("{0} LIKE {1}", "ModelNo", QuoteLiteral(modelNo));
                }
            }

            if (ProductCatField != null)
            {
                int productCatId = WebUtils.GetValueFromControlAsInt(ProductCatField);
                if (productCatId != 0)
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    filterExpression.AppendFormat("{0}={1}",
                                                    _emProductCatDm.ForeignKeyFieldName,
                                                    productCatId);
                }
            }

            if (ProductSubCatField != null)
            {
                int productSubCatId = WebUtils.GetValueFromControlAsInt(ProductSubCatField);
                if (productSubCatId != 0)
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    filterExpression.AppendFormat("{0}={1}",
                                                    _emProductSubCatDm.ForeignKeyFieldName,
                                                    productSubCatId);
                }
            }

            if (SupplierField != null)
            {
                int supplierId = WebUtils.GetValueFromControlAsInt(SupplierField);
                if (supplierId != 0)
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    filterExpression.AppendFormat("{0}={1}",
                                                    _emSupplierDm.ForeignKeyFieldName,
                                                    supplierId);
                }
            }

            if (ManufacturerField != null)
            {
                int manufacturerId = WebUtils.GetValueFromControlAsInt(ManufacturerField);
                if (manufacturerId != 0)
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    filterExpression.AppendFormat("{0}={1}",
                                                    _emManufacturerDm.ForeignKeyFieldName,
                                                    manufacturerId);
                }
            }

            if (PriceField != null)
            {
                string price = WebUtils.GetValueFromControlAsString(PriceField);
                if (!string.IsNullOrEmpty(price))
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    filterExpression.AppendFormat("{0}={1}",
                                                    _emPriceDm.KeyFieldName,
                                                    QuoteLiteral(price));
                }
            }

            if (ProductField != null)
            {
                string product = WebUtils.GetValueFromControlAsString(ProductField);
                if (!string.IsNullOrEmpty(product))
                {
                    if (filterExpression.Length > 0) filterExpression.Append(" and ");
                    // Product values are quoted as text even though they are matched against the
                    // products foreign key field.
                    filterExpression.AppendFormat("{0}={1}",
                                                    _emProductDm.ForeignKeyFieldName,
                                                    QuoteLiteral(product));
                }
            }

            // With no chosen filter, the manager's default expression is used instead.
            if (filterExpression.Length == 0)
            {
                filterExpression.Append(Em.DefaultFilterExpressions);
            }

            // Store the filter expression for later use.
            if (filterExpression.Length > 0)
            {
                // This is assigned only when the expression is non-empty, so if the default is
                // also empty, the FilterExpressions value from an earlier call stays in place.
                FilterExpressions = filterExpression.ToString();
            }
        }

        /// <summary>
        /// Wraps text in single quotes and doubles any embedded ones, so O'Neil becomes 'O''Neil'.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        #endregion

    }
}
