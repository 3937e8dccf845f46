using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.Controllers;
using ViewsInterfaces = FenviTec.Publisher.WebUI.ViewsInterfaces; 
using AjaxControlToolkit;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// DetailsView base class for display/edit, insert and add modes.
    /// </summary>
    /// <typeparam name="TParent">Entity parent data type</typeparam>
    /// <typeparam name="TChild">Child data type</typeparam>
    public class UcDvWindow<TParent, TChild> : UcDcWindow<TParent, TChild>, ViewsInterfaces.IDetailsViewUc<TParent, TChild>
        where TParent : IDataEntities<TChild>
        where TChild : IDataEntity
    {
        #region Constants

        /// <summary>Default text for data source item Empty.</summary>
        private const string DefaultEmptyDataText = "No records found.";

        #endregion

        #region Page Events
        /// <summary>
        /// Assigns the event handles, repopulates the DV field from the data source
        /// and sets the default view mode if an ID is not passed.
        /// </summary>
        /// <remarks>OnInit or OnViewStateRestore</remarks>
        /// <param name="sender">This</param>
        /// <param name="e">Empty</param>
        public override void OnInit(object sender, EventArgs e)
        {
            // Must run first, because the steps below read SelectedValue, Em and the sort and
            // filter settings.
            base.OnInit(sender, e);
            // Null check
            if (DvControl == null)
            {
                // Without a DetailsView no handlers are attached and PrevId and NextId are not
                // computed.
                return;
            }

            // DV button handlers
            DvControl.ItemCreated += DvControlItemCreated;
            // These are attached on every request, since the control and its DetailsView are built
            // again each time.
            DvControl.ItemCommand += DvControlItemCommand;
            DvControl.ItemUpdating += DvControlItemUpdating;
            DvControl.ItemInserting += DvControlItemInserting;
            // Empty Data Text    
            DvControl.EmptyDataText = DefaultEmptyDataText;

            // Set dv to add mode if a key is not provided, helps refreshing dv AFTER returning from popup screen
            if (DvControl != null && SelectedValue <= 0 && DvControl.CurrentMode != DetailsViewMode.Insert)
            {
                // With no positive key the view opens in insert mode, and SelectedValue takes the
                // id that Em gives for a new record. A view already in insert mode is left as it
                // is.
                DvControl.ChangeMode(DetailsViewMode.Insert);
                SelectedValue = Em.GetNewRecordId();
            }
            // Get previous and next primary key for browsing through data
            GetPrevAndNextId();
        }

        /// <summary>
        /// Sets the navigation URL.
        /// </summary>
        /// <param name="sender">This.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        public override void OnLoad(object sender, EventArgs e)
        {
            base.OnLoad(sender, e);
            // Set default NextUrl
            if (string.IsNullOrEmpty(NextUrl))
            {
                // NextUrl defaults to the current path without its query. ReturnUrl defaults to
                // the referrer's path and query, and stays empty when there is no referrer.
                NextUrl = HttpContext.Current.Request.FilePath;
            }
            // Set default ReturnUrl
            if (string.IsNullOrEmpty(ReturnUrl) && HttpContext.Current.Request.UrlReferrer != null)
            {
                ReturnUrl = HttpContext.Current.Request.UrlReferrer.PathAndQuery;
            }
        }

        #endregion Page Events
        
        #region Data Source Event Handlers

        /// <summary>
        /// Overrides to do nothing if the parameter is the same.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.ObjectDataSourceSelectingEventArgs"/> instance containing the event data.</param>
        /// <remarks>Used by SelectedIndexChanged</remarks>
        protected override void DcDataSourceSelecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // Do not modify param if it is the same value
            if (SelectedValue == 0)
            {
                // A SelectedValue of 0 leaves the parameters as the markup set them.
                return;
            }
            // Do not modify if LINQ (the only option) has not set the param.
            if (e.InputParameters[SelectedValueKey] != null
                && (int)e.InputParameters[SelectedValueKey] == SelectedValue)
            {
                // The existing value must be a boxed int here, or the cast throws.
                return;
            }
            // Update the param
            IDictionary newSelectedValue = e.InputParameters;
            // Clearing removes every other select parameter, so the select method receives only
            // SelectedValueKey, passed as a string.
            newSelectedValue.Clear();
            newSelectedValue.Add(SelectedValueKey, SelectedValue.ToString());
        }

        /// <summary>
        /// Updates the update parameters to use reflection.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The UpdatingEventArgs that contains the data source method event data.
        /// </param>
        protected override void DcDataSourceUpdating(object sender,
            ObjectDataSourceMethodEventArgs e)
        {
            // This adds a null update parameter for each visible, insertable and editable field
            // not already listed, provided TChild has a property of that name. The update method
            // then gets a value even for cells the user left blank.
            string columnDataField;
            TChild childItem;
            // Update the update paramaters to use the display fields from the DV
            foreach (DataControlField field in DvControl.Fields)
            {
                if (field.Visible && field.InsertVisible)
                {
                    // The checks compare exact types. A field derived from BoundField or
                    // CheckBoxField counts as writable whatever its ReadOnly says. A TemplateField
                    // counts only when it has an EditItemTemplate.
                    if (field.GetType() != typeof(BoundField) || !((BoundField)field).ReadOnly)
                    {
                        if (field.GetType() != typeof(CheckBoxField) || !((CheckBoxField)field).ReadOnly)
                        {
                            if (field.GetType() != typeof(TemplateField) || ((TemplateField)field).EditItemTemplate != null)
                            {
                                // The name is SortExpression, or HeaderText if that is empty.
                                // Plain BoundField and CheckBoxField use DataField instead.
                                columnDataField = string.IsNullOrEmpty(field.SortExpression) ? field.HeaderText : field.SortExpression;
                                if (field.GetType() == typeof(BoundField))
                                {
                                    columnDataField = ((BoundField)field).DataField;
                                }
                                if (field.GetType() == typeof(CheckBoxField))
                                {
                                    columnDataField = ((CheckBoxField)field).DataField;
                                }
                                // TChild needs a public parameterless constructor. For a class the
                                // new instance is never null, so the GetProperty test decides.
                                childItem = Activator.CreateInstance<TChild>();
                                if (!string.IsNullOrEmpty(columnDataField) && DcDataSource.UpdateParameters[columnDataField] == null)
                                {
                                    // Check for "blank" cells (not entered by the user)
                                    if (Equals(childItem, default(TChild))
                                        || childItem.GetType().GetProperty(columnDataField) != null)
                                    {
                                        DcDataSource.UpdateParameters.Add(columnDataField, default(string));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The base handler runs after the parameters above are in place.
            base.DcDataSourceUpdating(sender, e);
        }

        #endregion Data Source Event Handlers

        #region Form View Event Handlers
        /// <summary>
        /// The detailsview item created event handler.
        /// </summary>
        /// <param name="sender">The details view control</param>
        /// <param name="e">Empty</param>
        protected virtual void DvControlItemCreated(object sender, EventArgs e)
        {
            // Reflect the controls to their properties
            AssignControlsToProperties(DvControl);

            // Details view read only mode
            if (DvControl.CurrentMode == DetailsViewMode.ReadOnly)
            {
                // Labels for foreign keys are filled only in read-only mode.
                PopulateSelectedForeignValues();
            }

            // Format calendar fields if there are any
            if (DvControl.CurrentMode == DetailsViewMode.Edit | DvControl.CurrentMode == DetailsViewMode.Insert)
            {
                // The order matters. Lists are filled from form values, then from the entity
                // managers, and only then does AddValuesToDropDowns add the blank and stored-value
                // items.
                UcFormWindow.SetCalendarExtenderFieldsReadOnly(DvControl);

                // Repopulate drop down lists that were populated from the database (and are not a 'master' list)
                // on a previous visit to the page
                // Because we are populating it from the source (the database), values are added
                // if they do not yet exist in the database.
                PopulateDropDownsFromFormVals(DvControl);

                // Populate the Drop down lists from the entity managers
                PopulateDropDownsFromEntityManagers();
                
                // Make sure thel list item corresponding to the selected value exists. 
                // Eg. original TransactionDetails.Status cannot be null,
                // and if it does not exist in the database it is explicitly inserted.
                // hence it can appear as a new value after the first time the page is visited
                AddValuesToDropDowns(DvControl);
                
                // Set the validators
                SetRegularExpressions(DvControl);
            }
            // Dont validate when cancel is hit.
            if (CancelEditButton != null)
            {
                // This is set on every item creation, because AssignControlsToProperties may have
                // just replaced the button.
                CancelEditButton.CausesValidation = false;
            }
        }

        /// <summary>
        /// Updates the dataset ensuring unique values override null primary keys.
        /// </summary>
        /// <param name="sender">The sender(detailsview control)</param>
        /// <param name="e">Event arguments</param>
        /// <remarks>Overrides the default DetailsView control situation where it cannot update two NULL primary keys</remarks>
        protected virtual void DvControlItemUpdating(object sender, DetailsViewUpdateEventArgs e)
        {
            // Updating and inserting share one path with the new values.
            DcControlItemUpdatingInserting(sender, e.NewValues);
        }

        /// <summary>
        /// Override to ensure a unique N-N list is inserted and to implement data validation.
        /// </summary>
        /// <param name="sender">The sender(detailsview control)</param>
        /// <param name="e">Event arguments</param>
        protected virtual void DvControlItemInserting(object sender, DetailsViewInsertEventArgs e)
        {
            DcControlItemUpdatingInserting(sender, e.Values);
        }

        /// <summary>
        /// The detailsview item command event handler.
        /// </summary>
        /// <param name="sender">The details view control</param>
        /// <param name="e">The command event arguments</param>
        protected void DvControlItemCommand(object sender, DetailsViewCommandEventArgs e)
        {
            // Handle the system events string is necessary for javascript confirm code.
            if (e.CommandName == FormCommand.New || e.CommandName == FormCommand.Insert
                || e.CommandName == FormCommand.Update || e.CommandName == FormCommand.Edit)
            {
                // New, Insert, Update and Edit are left to the DetailsView's own handling.
                return;
            }
            // CommandArgument must be a string or null, or the cast throws.
            DcControlRowCommand(e.CommandName, (string)e.CommandArgument);
        }

        #endregion Form View Event Handlers

        #region Methods

        /// <summary>
        /// Reflects by using control names.
        /// </summary>
        /// <param name="control">Parent Details View</param>
        private void AssignControlsToProperties(Control control)
        {
            // Null check
            if (control == null)
            {
                return;
            }
            // Loop through the top level controls
            foreach (Control classControl in control.Controls)
            {
                // Check for web control inheritance (simple only)
                if (classControl.GetType().BaseType == typeof(WebControl) ||
                    classControl.GetType().BaseType == typeof(ListControl) ||
                    classControl.GetType().BaseType == typeof(BaseValidator) ||
                    classControl.GetType().BaseType == typeof(BaseCompareValidator))
                {
                    // Only controls whose direct base type is one of the four above are mapped,
                    // such as TextBox, DropDownList or RangeValidator.
                    var childControl = (WebControl)classControl;
                    if (childControl.ID != null)
                    {
                        // Check for a reflected public property
                     var prop = GetType().GetProperty(childControl.ID);
                        // A property is set only if it has the control's ID as its name and
                        // exactly the control's type.
                        if (prop != null && classControl.GetType() == prop.PropertyType)
                        {
                            // Set the propety to the child control.
                            prop.SetValue(this, childControl, null);
                        }
                    }
                }
                // Recursive call to get nested controls (such as an edit and update template)
                if (classControl.Controls.Count > 0)
                {
                    // Children are searched as well. A later control with the same ID overwrites
                    // the earlier one.
                    AssignControlsToProperties(classControl);
                }
            }
        }
        #endregion Methods

        #region Populate Drop Downs
        /// <summary>
        /// Sets the currently selected display value in the page label.
        /// </summary>
        /// <remarks>
        /// Relies on an entity type that provides the additional infromation,
        /// Not used for simple objects the DV is data bound to.
        /// </remarks>
        protected virtual void PopulateSelectedForeignValues()
        {
        }

        /// <summary>
        /// Populates DVs.
        /// </summary>
        protected virtual void PopulateDropDownsFromEntityManagers()
        {
        }

        /// <summary>
        /// Adds a selected value to a dropdown list, used when a dr value is null.
        /// </summary>
        /// <param name="control">Parent control</param>
        protected virtual void AddValuesToDropDowns(Control control)
        {
            // Null check
            if (control == null || control.Controls.Count == 0)
            {
                return;
            }
            // Loop through the top level controls
            foreach (Control tempControl in control.Controls)
            {
                if (tempControl.GetType() == typeof(DropDownList))
                {
                    var dropDownList = (DropDownList)tempControl;
                    // A blank first item is inserted only when the list has neither a "" nor a "0"
                    // value.
                    if (dropDownList.Items.FindByValue(string.Empty) == null)
                    {
                        if (dropDownList.Items.FindByValue(0.ToString()) == null)
                        {
                            dropDownList.Items.Insert(0, new ListItem(DropDownFirstText, string.Empty));
                        }
                    }
                    // Add the dr's value to the database
                    if (DvControl.DataItem == null) continue;
                    // The part of the ID before the first FieldSuffix names the data item
                    // property. An ID without the suffix makes Substring throw.
                    string defaultVal =
                        dropDownList.ID.Substring(0, dropDownList.ID.IndexOf(FieldSuffix));
                    var propertyInfo = DvControl.DataItem.GetType().GetProperty(defaultVal);
                    if (propertyInfo != null)
                    {
                        var defaultObj = propertyInfo.GetValue(DvControl.DataItem, null);
                        // Null or empty stored values are not added.
                        if (defaultObj == null || string.IsNullOrEmpty(defaultObj.ToString())) continue;
                        
                        if (dropDownList.Items.FindByValue(defaultObj.ToString()) == null)
                        {
                            // A stored value missing from the list is appended with itself as both
                            // text and value, so the bound selection can find it.
                            dropDownList.Items.Add(new ListItem(defaultObj.ToString()));
                        }
                    }
                    else
                    {
                        // This is thrown when a drop-down's name matches no property of the data
                        // item, and it stops item creation.
                        throw new Exception(string.Format(@"Field name {0} does not exist in the data set. 
                Check the bound field names match the data set field names.", defaultVal));
                    }
                }
                // Recursive call to get nested controls (such as an edit and update template)
                AddValuesToDropDowns(tempControl);
            }
        }
        #endregion Populate Drop Downs

        /// <summary>
        /// Finds the previous and next primary key from current selected value.
        /// </summary>
        private void GetPrevAndNextId()
        {
            // Both start at the current key, so an early return leaves them pointing at the
            // current record.
            PrevId = SelectedValue;
            NextId = SelectedValue;
            // Get samples from data to compute the prev and next key
            TChild[] data = Em.Select(SortExpression, SortDirection, FilterExpressions);

            // Null check
            if (data == null)
            {
                return;
            }
            // Convert to generic list
            var dataList = new List<TChild>(data);

            // Is there a data list
            if (dataList.Count == 0)
            {
                return;
            }

            // Browsing wraps around. With ids [3, 7, 9], current 7 gives prev 3 and next 9, and
            // current 3 gives prev 9 and next 7. An id not in the list, such as a new record,
            // gives prev 9 and next 3.
            var index = dataList.FindIndex(c => c.ID == SelectedValue);
            if (index >= 0)
            {
                PrevId = index == 0 ? dataList[dataList.Count - 1].ID : dataList[index - 1].ID;
                NextId = index + 1 < dataList.Count ? dataList[index + 1].ID : dataList[0].ID;
            }
            else
            {
                PrevId = dataList[dataList.Count - 1].ID;
                NextId = dataList[0].ID;
            }
        }

        #region Page Controls

        /// <summary>
        /// Get or sets the details view control.
        /// </summary>
        public DetailsView DvControl { get; set; }

        /// <summary>
        /// Get or sets the edit button.
        /// </summary>
        public Button EditButton { get; set; }

        /// <summary>
        /// Get or sets the cancel edit button.
        /// </summary>
        public Button CancelEditButton { get; set; }

        /// <summary>
        /// Get or sets the previous button.
        /// </summary>
        public Button PrevButton { get; set; }

        /// <summary>
        /// Get or sets the next button.
        /// </summary>
        public Button NextButton { get; set; }

        #endregion Page Controls
    }
}
