using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.Controllers;
using IDataBoundViewBase = FenviTec.Publisher.WebUI.ViewsInterfaces.IDataBoundViewBase;
using IGridViewBase = FenviTec.Publisher.WebUI.ViewsInterfaces.IGridViewBase;
using IFormViewBase = FenviTec.Publisher.WebUI.ViewsInterfaces.IFormViewBase;
using IDetailsViewBase = FenviTec.Publisher.WebUI.ViewsInterfaces.IDetailsViewBase;
using FenviTec.Common.Web.UI;
using FenviTec.Common.UI;
using AjaxControlToolkit;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Gridview base class for product prices and supplier prices having editable foreign keys.
    /// </summary>
    /// <typeparam name="TParent">Entity Parent data type</typeparam>
    /// <typeparam name="TChild">Child data type</typeparam>
    public class UcGvProductsEditWindowBase<TParent, TChild> : UcGvWindow<TParent, TChild>
        where TParent : IDataEntities<TChild>
        where TChild : IDataEntity
    {
        #region DataManager Objects

        /// <summary>A data manager for the ProductCats entity.</summary>
        private EmProductCats _emProductCatDm;
        /// <summary>A data manager for the ProductSubCats entity.</summary>
        private EmProductSubCats _emProductSubCatDm;
        /// <summary>A data manager for the Suppliers entity.</summary>
        private EmSuppliers _emSupplierDm;
        /// <summary>A data manager for the Manufacturers entity.</summary>
        private EmManufacturers _emManufacturerDm;

        #endregion DataManager Objects

        #region Event Handlers

        /// <summary>
        /// Assign event handlers and initialise user controls.
        /// </summary>
        /// <param name="sender">This</param>
        /// <param name="e">Empty</param>
        public override void OnInit(object sender, EventArgs e)
        {
            // Set the locations drop down list
            if (LocationField != null)
            {
                // The handler is attached in OnInit on every request so the change event can be
                // raised on postback.
                PopulateLocationDropDownList(LocationField);
                // Add the handler after the location is selected.
                LocationField.SelectedIndexChanged += LocationFieldSelectedIndexChanged;
            }
            // Set the product cat drop down list
            if (ProductCatField != null)
            {
                // Each data manager is created only when its field is set. SetFilterExpressions
                // reads the manager under the same null check, so a field assigned after OnInit
                // would leave its manager null there.
                _emProductCatDm = new EmProductCats();
                PopulateDropDownListFromEntity<ProductCats, ProductCatsProductCat>(_emProductCatDm, null,
                   _emProductCatDm.IdFieldName, _emProductCatDm.TextFieldNames, ProductCatField, DropDownFirstText, null);
            }

            // Set the product sub cat drop down list
            if (ProductSubCatField != null)
            {
                _emProductSubCatDm = new EmProductSubCats();
                PopulateDropDownListFromEntity<ProductSubCats, ProductSubCatsProductSubCat>(_emProductSubCatDm, null,
                    _emProductSubCatDm.IdFieldName, 
                    _emProductSubCatDm.TextFieldNames, ProductSubCatField, 
                    DropDownFirstText, null);
            }
            // Set the supplier drop down list
            if (SupplierField != null)
            {
                _emSupplierDm = new EmSuppliers();
                PopulateDropDownListFromEntity<Suppliers, SuppliersSupplier>(_emSupplierDm, null,
                    _emSupplierDm.IdFieldName, _emSupplierDm.TextFieldNames, SupplierField, DropDownFirstText, null);
            }
            // Set the manufacturer drop down list
            if (ManufacturerField != null)
            {
                _emManufacturerDm = new EmManufacturers();
                PopulateDropDownListFromEntity<Manufacturers, ManufacturersManufacturer>(_emManufacturerDm, null,
                    _emManufacturerDm.IdFieldName, _emManufacturerDm.TextFieldNames, ManufacturerField, DropDownFirstText, null);
            }
            // The base initialisation runs after all the drop-down lists are populated.
            base.OnInit(sender, e);
        }

        /// <summary>
        /// Get filtered data from the database when the location is changed and rebind the data.
        /// </summary>
        /// <param name="sender">The drop down list.</param>
        /// <param name="e">Empty</param>
        private void LocationFieldSelectedIndexChanged(object sender, EventArgs e)
        {
            // Check for edit mode
            bool isInEditMode = false;
            // A rebind is skipped while any row is being edited or inserted, so the bind does not
            // replace that row's in-progress state. Only these four exact RowState values count. A
            // state that also carries another flag, such as Selected, does not match.
            foreach (GridViewRow item in GvControl.Rows)
            {
                if (item.RowState == (DataControlRowState.Alternate | DataControlRowState.Edit)
                    || item.RowState == DataControlRowState.Edit
                    || item.RowState == (DataControlRowState.Alternate | DataControlRowState.Insert)
                    || item.RowState == DataControlRowState.Insert)
                {
                    isInEditMode = true;
                }
            }
            // If not in edit mode rebind the control.
            if (!isInEditMode)
            {
                // The grid is bound again so it reflects the newly selected location.
                GvControl.DataBind();
            }
        }

        #endregion Event Handler

        /// <summary>
        /// Set filter expressions.
        /// </summary>
        protected override void SetFilterExpressions()
        {
            // Adds one "key=value" clause per selected drop-down, joined with " and ". For
            // example, location 3 and supplier 7 give "<location key>=3 and <supplier key>=7". The
            // foreign key names come from each data manager.
            StringBuilder filterText = new StringBuilder();
            if (LocationField != null)
            {
                int locationId = WebUtils.GetValueFromControlAsInt(LocationField);
                // A value of 0 is treated as no selection, so that drop-down adds no clause.
                if (locationId != 0)
                {
                    if (filterText.Length > 0)
                    {
                        filterText.Append(" and ");
                    }
                    EmLocations locationDm = new EmLocations();
                    // A location data manager is created here only to read its foreign key field
                    // name.
                    filterText.AppendFormat("{0}={1}", locationDm.ForeignKeyFieldName, locationId);
                }
            }
            if (ModelNoField != null)
            {
                string modelNo = WebUtils.GetValueFromControlAsString(ModelNoField);
                if (!string.IsNullOrEmpty(modelNo))
                {
                    if (filterText.Length > 0)
                    {
                        filterText.Append(" and ");
                    }
                    // No wildcard characters are added around the model number here.
                    filterText.AppendFormat("{0} LIKE '{1}'", "ModelNo", EscapeFilterValue(modelNo));
                }
            }
            if (ProductCatField != null)
            {
                int productCat = WebUtils.GetValueFromControlAsInt(ProductCatField);
                if (productCat != 0)
                {
                    if (filterText.Length > 0)
                    {
                        filterText.Append(" and ");
                    }
                    filterText.AppendFormat("{0}={1}", _emProductCatDm.ForeignKeyFieldName, productCat);
                }
            }
            if (ProductSubCatField != null)
            {
                int productSubCat = WebUtils.GetValueFromControlAsInt(ProductSubCatField);
                if (productSubCat != 0)
                {
                    if (filterText.Length > 0)
                    {
                        filterText.Append(" and ");
                    }
                    filterText.AppendFormat("{0}={1}", _emProductSubCatDm.ForeignKeyFieldName, productSubCat);
                }
            }
            if (SupplierField != null)
            {
                int supplier = WebUtils.GetValueFromControlAsInt(SupplierField);
                if (supplier != 0)
                {
                    if (filterText.Length > 0)
                    {
                        filterText.Append(" and ");
                    }
                    filterText.AppendFormat("{0}={1}", _emSupplierDm.ForeignKeyFieldName, supplier);
                }
            }
            if (ManufacturerField != null)
            {
                int manufacturer = WebUtils.GetValueFromControlAsInt(ManufacturerField);
                if (manufacturer != 0)
                {
                    if (filterText.Length > 0)
                    {
                        filterText.Append(" and ");
                    }
                    filterText.AppendFormat("{0}={1}", _emManufacturerDm.ForeignKeyFieldName, manufacturer);
                }
            }
            // If no filters set the controlling value
            if (filterText.Length == 0)
            {
                // When no control holds a selection, Em.DefaultFilterExpressions is used instead
                // of an empty filter, so Em must be set by this point.
                filterText.Append(Em.DefaultFilterExpressions);
            }
            FilterExpressions = filterText.ToString();
        }

        #region Page Controls
        /// <summary>Get or set the locations drop down list.</summary>
        public DropDownList LocationField { private get; set; }

        /// <summary>Get or set the Model No drop down list.</summary>
        public DropDownList ModelNoField { private get; set; }

        /// <summary>Get or set the product cats drop down list.</summary>
        public DropDownList ProductCatField { private get; set; }

        /// <summary>Get or set the product sub cats drop down list.</summary>
        public DropDownList ProductSubCatField { private get; set; }

        /// <summary>Get or set the suppliers drop down list.</summary>
        public DropDownList SupplierField { private get; set; }

        /// <summary>Get or set the manufacturers drop down list.</summary>
        public DropDownList ManufacturerField { private get; set; }
        #endregion Page Controls


        /// <summary>Get or set the price edit page link.</summary>
        public string PriceEditUrl { get; set; }
    }
}
