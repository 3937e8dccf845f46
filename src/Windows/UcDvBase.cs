/*
 * Generic user-control base that hosts a details-view helper, UcDetailsView. In OnInit it copies
 * its titles, contents, URLs, buttons, labels, data source and DetailsView onto the helper, then
 * calls the helper's OnInit; OnLoad forwards the same way. It registers for control state and
 * stores the helper's string state next to the base state. The sort, filter and state properties
 * pass straight through to the helper. It also holds drop-down values bound in a DetailsView row
 * until ItemCreated, so they can be reselected once the lists have their items.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.ViewsInterfaces;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvBase<TParent, TChild> : UcBase, IDetailsViewBase
        where TParent : IDataEntities<TChild> where TChild : IDataEntity
    {
        #region Overrides of UcBaseView

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registering makes ASP.NET call SaveControlState and LoadControlState for this
            // control. Without a helper, the method stops right after registering.
            Page.RegisterRequiresControlState(this);

            if (UcDetailsView == null)
                return;

            UcDetailsView.FormTitle = FormTitle;
            UcDetailsView.BlankContent = BlankContent;
            UcDetailsView.SavedContent = SavedContent;
            UcDetailsView.EditContent = EditContent;
            UcDetailsView.ErrorContent = ErrorContent;
            UcDetailsView.SelectUrl = SelectUrl;
            UcDetailsView.CancelUrl = CancelUrl;
            UcDetailsView.ReturnUrl = ReturnUrl;
            UcDetailsView.NextUrl = NextUrl;
            UcDetailsView.LinkUrl = LinkUrl;
            UcDetailsView.PreviousUrl = PreviousUrl;
            UcDetailsView.SubmitButtonText = SubmitButtonText;
            UcDetailsView.SubmitButtonBlankText = SubmitButtonBlankText;
            UcDetailsView.SubmitButtonEditText = SubmitButtonEditText;
            UcDetailsView.UcPage = Page;
            UcDetailsView.FieldSet = FieldSet;
            UcDetailsView.BlankContentLabel = BlankContentLabel;
            UcDetailsView.CancelButton = CancelButton;
            UcDetailsView.CancelEditButton = CancelEditButton;
            UcDetailsView.ClearButton = ClearButton;            
            UcDetailsView.EditContentLabel = EditContentLabel;
            UcDetailsView.ErrorContentLabel = ErrorContentLabel;
            UcDetailsView.FormTitleLegend = FormTitleLegend;
            UcDetailsView.SavedContentLabel = SavedContentLabel;
            UcDetailsView.PrevButton = PrevButton;
            UcDetailsView.NextButton = NextButton;
            UcDetailsView.EditButton = EditButton;
            UcDetailsView.SubmitButton = SubmitButton;            
            UcDetailsView.DcDataSource = DcDataSource;
            UcDetailsView.DvControl = DvControl;
            // The helper's OnInit runs only after every property has been assigned, so it sees the
            // full set of controls.
            UcDetailsView.OnInit(this, e);

            // This hook lets SelectBoundValues restore the values held back by
            // DropDownDataBinding.
            if (DvControl != null)
                DvControl.ItemCreated += SelectBoundValues;
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (UcDetailsView != null)
                UcDetailsView.OnLoad(this, e);

        }



        /// <summary>
        /// The saved state takes one of three shapes. It is the base state alone when the helper
        /// has none, the helper string alone when the base state is null, and a Pair of base and
        /// helper state when both exist.
        /// </summary>
        protected override object SaveControlState()
        {
            var baseState = base.SaveControlState();

            if (UcDetailsView == null || UcDetailsView.ControlState == null)
                return baseState;
            
            if (baseState != null)
                return new Pair(baseState, UcDetailsView.ControlState);
            return UcDetailsView.ControlState;
        }


        /// <summary>
        /// A Pair restores both parts, with the second part going to the helper. A bare string is
        /// taken as helper state, and any other value goes to the base.
        /// </summary>
        protected override void LoadControlState(object state)
        {
            if (state == null) return;
            var controlState = state as Pair;

            if (controlState != null)
            {
                base.LoadControlState(controlState.First);
                if (UcDetailsView != null)
                    UcDetailsView.ControlState = (string) controlState.Second;
            }
            else if (state is string)
            {
                if (UcDetailsView != null)
                    UcDetailsView.ControlState = (string) state;
            }
            else
                base.LoadControlState(state);
        }

        #endregion

        #region Bound Drop Downs

        // Mono binds the rows of a DetailsView before it raises ItemCreated, where the window fills the
        // drop-downs: a drop-down whose OnInit is DropDownInit keeps its bound value until then.
        private readonly Dictionary<DropDownList, string> _boundValues = new Dictionary<DropDownList, string>();

        /// <summary>
        /// Set this as a drop-down's OnInit handler so the list's DataBinding event is routed
        /// through DropDownDataBinding.
        /// </summary>
        protected void DropDownInit(object sender, EventArgs e)
        {
            ((DropDownList)sender).DataBinding += DropDownDataBinding;
        }

        /// <summary>
        /// The field name is the list ID with UcFormWindow.FieldSuffix cut off the end. For
        /// example, with a suffix "Field", the ID "TitleField" evaluates "Title" on the current
        /// data item. The value is stored and the selection is cleared, so the list does not try to
        /// select a value its items do not yet hold. With no data item nothing is stored, but the
        /// selection is still cleared.
        /// </summary>
        private void DropDownDataBinding(object sender, EventArgs e)
        {
            var list = (DropDownList)sender;
            if (DvControl.DataItem != null)
                _boundValues[list] = Convert.ToString(DataBinder.Eval(DvControl.DataItem, list.ID.Substring(0, list.ID.Length - UcFormWindow.FieldSuffix.Length)));
            list.SelectedValue = null;
        }

        /// <summary>
        /// Runs on ItemCreated and applies each stored value to its list. It then empties the
        /// dictionary so the values do not carry over to the next item.
        /// </summary>
        private void SelectBoundValues(object sender, EventArgs e)
        {
            foreach (var pair in _boundValues)
                pair.Key.SelectedValue = pair.Value;
            _boundValues.Clear();
        }

        #endregion

        #region IDetailsViewBase

        /// <summary>
        /// These four properties read and write UcDetailsView directly, with no null check, so the
        /// helper must be set before they are used.
        /// </summary>
        public string SortExpression
        {
            get { return UcDetailsView.SortExpression; }
            set { UcDetailsView.SortExpression = value; }
        }

        public string SortDirection
        {
            get { return UcDetailsView.SortDirection; }
            set { UcDetailsView.SortDirection = value; }
        }

        public string FilterExpressions
        {
            get { return UcDetailsView.FilterExpressions; }
            set { UcDetailsView.FilterExpressions = value; }
        }

        public string ControlState
        {
            get { return UcDetailsView.ControlState; }
            set { UcDetailsView.ControlState = value; }
        }

        public ObjectDataSource DcDataSource { get; set; }
        /// <summary>
        /// The helper that receives this control's settings. When it is null, OnInit, OnLoad and
        /// the control-state methods skip it.
        /// </summary>
        public IDetailsViewUc<TParent, TChild> UcDetailsView { get; set; }

        /// <summary>
        /// Only a value set before OnInit reaches the helper and gets the ItemCreated hook.
        /// </summary>
        public DetailsView DvControl
        {
            get;
            set;
        }

        public Button CancelEditButton { get; set; }

        public Button PrevButton { get; set; }

        public Button EditButton { get; set; }

        public Button NextButton { get; set; }

        #endregion
    }
}
