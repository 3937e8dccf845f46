/*
 * Generic user-control base that hosts a repeater helper, UcRepeaterView. OnInit copies titles,
 * contents, URLs, buttons, labels, the data source and the Repeater onto the helper, then calls
 * the helper's OnInit; OnLoad forwards as well. Control state combines the base state with the
 * helper's string state, and the sort, filter and state properties pass straight through to the
 * helper.
 */
#region

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.ViewsInterfaces;

#endregion

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcRepeaterBase<TParent, TChild> : UcBase, IRepeaterViewBase
        where TParent : IDataEntities<TChild> where TChild : IDataEntity
    {
        #region Overrides of UcBaseView

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registering makes ASP.NET call the control-state overrides below. Without a helper,
            // init stops right after this.
            Page.RegisterRequiresControlState(this);

            if (UcRepeaterView == null)
                return;
            
            UcRepeaterView.FormTitle = FormTitle;
            UcRepeaterView.BlankContent = BlankContent;
            UcRepeaterView.SavedContent = SavedContent;
            UcRepeaterView.EditContent = EditContent;
            UcRepeaterView.ErrorContent = ErrorContent;
            UcRepeaterView.ReturnUrl = ReturnUrl;
            UcRepeaterView.NextUrl = NextUrl;
            UcRepeaterView.SubmitButtonText = SubmitButtonText;
            UcRepeaterView.SubmitButtonBlankText = SubmitButtonBlankText;
            UcRepeaterView.SubmitButtonEditText = SubmitButtonEditText;
            UcRepeaterView.UcPage = Page;            
            UcRepeaterView.FieldSet = FieldSet;
            UcRepeaterView.BlankContentLabel = BlankContentLabel;
            UcRepeaterView.CancelButton = CancelButton;
            UcRepeaterView.ClearButton = ClearButton;
            UcRepeaterView.EditContentLabel = EditContentLabel;
            UcRepeaterView.ErrorContentLabel = ErrorContentLabel;
            UcRepeaterView.FormTitleLegend = FormTitleLegend;
            UcRepeaterView.SavedContentLabel = SavedContentLabel;
            UcRepeaterView.SubmitButton = SubmitButton;
            UcRepeaterView.CancelButton = CancelButton;
            UcRepeaterView.DcDataSource = DcDataSource;
            UcRepeaterView.RepeaterControl = RepeaterControl;
            // Called after all assignments, so the helper starts with every control in place.
            UcRepeaterView.OnInit(this, e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (UcRepeaterView != null)
                UcRepeaterView.OnLoad(this, e);

        }

        /// <summary>
        /// The saved state takes one of three shapes. It is the base state alone when the helper
        /// has none, the helper string alone when the base state is null, and otherwise a Pair of
        /// the two.
        /// </summary>
        protected override object SaveControlState()
        {
            var baseState = base.SaveControlState();

            if (UcRepeaterView != null && UcRepeaterView.ControlState != null)
            {
                if (baseState != null)
                    return new Pair(baseState, UcRepeaterView.ControlState);
                return UcRepeaterView.ControlState;
            }
            return baseState;
        }


        /// <summary>
        /// A Pair sends its first part to the base and its second to the helper. A bare string is
        /// helper state, and anything else goes to the base. Both the Pair and string branches
        /// write to UcRepeaterView without a null check, so the helper must be set.
        /// </summary>
        protected override void LoadControlState(object state)
        {
            if (state == null)
                return;


            var controlState = state as Pair;
            if (controlState != null)
            {
                base.LoadControlState(controlState.First);
                UcRepeaterView.ControlState = (string)controlState.Second;

            }
            else if (state is string)
                UcRepeaterView.ControlState = (string)state;
                        
            else
                base.LoadControlState(state);
        }

        #endregion

        #region IRepeaterViewBase

        /// <summary>
        /// These four properties read and write UcRepeaterView directly, so the helper must be set
        /// before they are used.
        /// </summary>
        public string SortExpression
        {
            get { return UcRepeaterView.SortExpression; }
            set { UcRepeaterView.SortExpression = value; }
        }

        public string SortDirection
        {
            get { return UcRepeaterView.SortDirection; }
            set { UcRepeaterView.SortDirection = value; }
        }

        public string FilterExpressions
        {
            get { return UcRepeaterView.FilterExpressions; }
            set { UcRepeaterView.FilterExpressions = value; }
        }

        public string ControlState
        {
            get { return UcRepeaterView.ControlState; }
            set { UcRepeaterView.ControlState = value; }
        }

        public ObjectDataSource DcDataSource { get; set; }
        /// <summary>
        /// When this is null, OnInit stops after registering, and OnLoad and SaveControlState skip
        /// the helper.
        /// </summary>
        public IRepeaterViewUc<TParent,TChild> UcRepeaterView { get; set; }

        /// <summary>
        /// This is handed to the helper in OnInit, so only a value set before init reaches it.
        /// </summary>
        public Repeater RepeaterControl
        {
            get;
            set;
        }

        #endregion
    }
}
