/*
 * Generic base for grid user controls that hand their work to an IGridViewUc helper for the given
 * parent and child entity types. On top of the form handling in UcBase, OnInit copies the grid,
 * search and data-source settings into UcGridView and calls its OnInit, and OnLoad forwards to its
 * OnLoad. The helper's ControlState string is saved as ASP.NET control state, so it survives
 * postbacks even with view state off. The sort, filter and state properties pass straight through
 * to the helper.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.ViewsInterfaces;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcGvBase<TParent, TChild> : UcBase, IGridViewBase
                                               where  TParent : IDataEntities<TChild>
                                               where TChild : IDataEntity
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registering is required for the page to call SaveControlState and LoadControlState
            // on this control.
            Page.RegisterRequiresControlState(this);

            // Without a grid helper, only the UcBase form setup and the control-state registration
            // take effect.
            if (UcGridView == null) return;

            UcGridView.FormTitle = FormTitle;
            UcGridView.BlankContent = BlankContent;
            UcGridView.SavedContent = SavedContent;
            UcGridView.EditContent = EditContent;
            UcGridView.ErrorContent = ErrorContent;
            UcGridView.SelectUrl = SelectUrl;
            UcGridView.CancelUrl = CancelUrl;
            UcGridView.ReturnUrl = ReturnUrl;
            UcGridView.NextUrl = NextUrl;
            UcGridView.LinkUrl = LinkUrl;
            UcGridView.SubmitButtonText = SubmitButtonText;
            UcGridView.SubmitButtonBlankText = SubmitButtonBlankText;
            UcGridView.SubmitButtonEditText = SubmitButtonEditText;
            UcGridView.UcPage = Page;
            UcGridView.FieldSet = FieldSet;
            UcGridView.BlankContentLabel = BlankContentLabel;
            UcGridView.CancelButton = CancelButton;
            UcGridView.ClearButton = ClearButton;
            UcGridView.EditContentLabel = EditContentLabel;
            UcGridView.ErrorContentLabel = ErrorContentLabel;
            UcGridView.FormTitleLegend = FormTitleLegend;
            UcGridView.SavedContentLabel = SavedContentLabel;
            UcGridView.SearchSubmitButton = SearchSubmitButton;
            UcGridView.SearchClearButton = SearchClearButton;
            UcGridView.SearchCancelButton = SearchCancelButton;
            UcGridView.SearchPanel = SearchPanel;
            UcGridView.SearchShowButton = SearchShowButton;
            UcGridView.SubmitButton = SubmitButton;
            UcGridView.CancelButton = CancelButton;
            UcGridView.DcDataSource = DcDataSource;
            UcGridView.GvControl = GvControl;
            // Called last, so the helper starts with every setting in place.
            UcGridView.OnInit(this, e);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (UcGridView != null) UcGridView.OnLoad(this, e);
        }
        /// <summary>
        /// Combines base and grid state: when both are present it returns a Pair of base then grid;
        /// with only grid state it returns the bare string; otherwise it returns the base state or
        /// null.
        /// </summary>
        protected override object SaveControlState()
        {
            object basePcs = base.SaveControlState();
            if (UcGridView != null && UcGridView.ControlState != null)
            {
                if (basePcs != null)
                {
                    return new Pair(basePcs, UcGridView.ControlState);
                }
                return UcGridView.ControlState;
            }
            return basePcs;
        }
        /// <summary>
        /// Reverses the shapes made by SaveControlState: a Pair is split back, a bare string always
        /// goes to the grid helper, and anything else is base state; the first two branches need
        /// UcGridView already set.
        /// </summary>
        protected override void LoadControlState(object state)
        {
            if (state == null) return;
            var pair = state as Pair;
            if (pair != null)
            {
                base.LoadControlState(pair.First);
                UcGridView.ControlState = (string)pair.Second;
                return;
            }
            if (state is string)
            {
                UcGridView.ControlState = (string)state;
                return;
            }
            base.LoadControlState(state);
        }
        /// <summary>
        /// These properties pass through to UcGridView without a null check, so UcGridView must be
        /// assigned before they are used.
        /// </summary>
        public string SortExpression
        {
            get { return UcGridView.SortExpression; }
            set { UcGridView.SortExpression = value; }
        }
        public string SortDirection
        {
            get { return UcGridView.SortDirection; }
            set { UcGridView.SortDirection = value; }
        }
        public string FilterExpressions
        {
            get { return UcGridView.FilterExpressions; }
            set { UcGridView.FilterExpressions = value; }
        }
        public string ControlState
        {
            get { return UcGridView.ControlState; }
            set { UcGridView.ControlState = value; }
        }
        public ObjectDataSource DcDataSource { get; set; }
        public IGridViewUc<TParent, TChild> UcGridView { get; set; }
        public GridView GvControl { get; set; }
        public HtmlGenericControl SearchPanel { get; set; }
        public Button SearchShowButton { get; set; }
        public Button SearchSubmitButton { get; set; }
        public Button SearchClearButton { get; set; }
        public Button SearchCancelButton { get; set; }

    }
}
