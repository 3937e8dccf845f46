/*
 * Drives a product detail view over the products entity manager. The page supplies text boxes,
 * drop-down lists and labels for the product columns. The drop-downs are filled from the category,
 * sub-category, manufacturer, country and supplier managers, and the names of the selected
 * product's related records are written into labels. Any control left unassigned is skipped, so a
 * page can wire up only the controls it uses. OnInit must set the manager before the base
 * initialisation runs.
 */
using System;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvProductDetailWindow : UcDvWindow<Products, ProductsProduct>
    {
        #region Properties

        public TextBox ProductCodeField { get; set; }

        public TextBox PatAutoTestField { get; set; }

        /// <summary>
        /// ProductCatIDField holds the category choice and ProductCatIDLabel the looked-up category
        /// name; the other Field and Label pairs follow the same split.
        /// </summary>
        public DropDownList ProductCatIDField { get; set; }

        public Label ProductCatIDLabel { get; set; }

        public DropDownList ProductSubCatIDField { get; set; }

        public Label ProductSubCatIDLabel { get; set; }

        public DropDownList ManufacturerIDField { get; set; }

        public Label ManufacturerIDLabel { get; set; }

        public TextBox ProductNameField { get; set; }

        public TextBox ProductDescriptionField { get; set; }

        public TextBox SerialNoField { get; set; }

        public DropDownList CountryOfOriginIDField { get; set; }

        public Label CountryOfOriginIDLabel { get; set; }

        public TextBox CaseWeightField { get; set; }

        public DropDownList SupplierIDField { get; set; }

        public Label SupplierIDLabel { get; set; }

        public TextBox CostPriceField { get; set; }

        public TextBox PurchasedField { get; set; }

        public TextBox DisposedField { get; set; }

        public TextBox ProductNotesField { get; set; }

        #endregion

        #region Methods

        public override void OnInit(Object sender, EventArgs e)
        {
            // The products manager is assigned before base.OnInit so it is already set when base
            // initialisation runs, and Em.SelectChildById below depends on it.
            Em = new EmProducts();
            base.OnInit(sender, e);
        }

        protected override void PopulateSelectedForeignValues()
        {
            // Loads the product whose id is the current SelectedValue; with no such product every
            // label keeps its current text.
            ProductsProduct prod = Em.SelectChildById(SelectedValue);
            if (prod == null) return;

            // Each lookup runs only when its label is set, and writes only when the related record
            // exists, so a dangling foreign key leaves the label unchanged; for example, a product
            // with ProductCatID 7 puts category 7's Name into ProductCatIDLabel.
            if (ProductCatIDLabel != null)
            {

                var emProductCatDm = new EmProductCats();
                var productCatDataEntity = emProductCatDm.SelectChildById(prod.ProductCatID);
                if (productCatDataEntity != null) ProductCatIDLabel.Text = productCatDataEntity.Name;
            }

            if (ProductSubCatIDLabel != null)
            {
                var emProductSubCatDm = new EmProductSubCats();
                var productSubCatDataEntity = emProductSubCatDm.SelectChildById(prod.ProductSubCatID);
                if (productSubCatDataEntity != null) ProductSubCatIDLabel.Text = productSubCatDataEntity.Name;
            }

            if (ManufacturerIDLabel != null)
            {

                var emManufacturerDm = new EmManufacturers();
                var manufacturerDataEntity = emManufacturerDm.SelectChildById(prod.ManufacturerID);
                // Manufacturers and suppliers expose their name as ManufacturerName and
                // SupplierName, while categories, sub-categories and countries use Name.
                if (manufacturerDataEntity != null) ManufacturerIDLabel.Text = manufacturerDataEntity.ManufacturerName;
            }

            if (SupplierIDLabel != null)
            {

                var emSupplierDm = new EmSuppliers();
                var supplierDataEntity = emSupplierDm.SelectChildById(prod.SupplierID);
                if (supplierDataEntity != null) 
                    SupplierIDLabel.Text = supplierDataEntity.SupplierName;
            }

            if (CountryOfOriginIDLabel != null)
            {

                var emCountryDm = new EmCountries();
                var countryDataEntity = emCountryDm.SelectChildById(prod.CountryOfOriginID);
                if (countryDataEntity != null) CountryOfOriginIDLabel.Text = countryDataEntity.Name;
            }
        }



        /// <summary>
        /// Fills each assigned drop-down with id values and text columns from its own manager,
        /// passing null as the second argument and DropDownFirstText as the leading entry's text.
        /// </summary>
        protected override void PopulateDropDownsFromEntityManagers()
        {
            if (ProductCatIDField != null)
            {
                var emProductCatDm = new EmProductCats();
                // The category list's leading entry carries the value "0", whereas the other lists
                // use DropDownFirstValue.
                PopulateDropDownListFromEntity(emProductCatDm,
                                               null,
                                               emProductCatDm.IdFieldName,
                                               emProductCatDm.TextFieldNames,
                                               ProductCatIDField,
                                               DropDownFirstText, "0");
            }

            if (ProductSubCatIDField != null)
            {
                var emProductSubCatDm = new EmProductSubCats();
                PopulateDropDownListFromEntity(emProductSubCatDm,
                                               null,
                                               emProductSubCatDm.IdFieldName,
                                               emProductSubCatDm.TextFieldNames,
                                               ProductSubCatIDField,
                                               DropDownFirstText, DropDownFirstValue);
            }


            if (ManufacturerIDField != null)
            {
                var emManufacturerDm = new EmManufacturers();
                PopulateDropDownListFromEntity(emManufacturerDm,
                                               null,
                                               emManufacturerDm.IdFieldName,
                                               emManufacturerDm.TextFieldNames,
                                               ManufacturerIDField,
                                               DropDownFirstText, DropDownFirstValue);
            }


            if (CountryOfOriginIDField != null)
            {
                var emCountryDm = new EmCountries();
                PopulateDropDownListFromEntity(emCountryDm,
                                               null,
                                               emCountryDm.IdFieldName,
                                               emCountryDm.TextFieldNames,
                                               CountryOfOriginIDField,
                                               DropDownFirstText, DropDownFirstValue);
            }


            if (SupplierIDField != null)
            {
                var emSupplierDm = new EmSuppliers();
                PopulateDropDownListFromEntity(emSupplierDm,
                                               null,
                                               emSupplierDm.IdFieldName,
                                               emSupplierDm.TextFieldNames,
                                               SupplierIDField,
                                               DropDownFirstText, DropDownFirstValue);
            }

        }

        #endregion
    }
}
