/*
 * Base for user controls that hand their form behaviour to an IFormViewUc helper. The hosting
 * markup or page sets the text, URL and control properties. OnInit copies them into UcFormView and
 * calls its OnInit, and OnLoad forwards to its OnLoad, so every property must be assigned before
 * the control's Init phase. Without a UcFormView, both events run only the base UserControl
 * handling. The helper methods convert loosely typed values for data binding.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FenviTec.Publisher.WebUI.ViewsInterfaces;
using FenviTec.Publisher.WebUI.WebControls;

namespace FenviTec.Publisher.WebUI.Windows
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public abstract class UcBase : UserControl, IFormViewBase
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // With no helper there is nothing to configure, and the forwarding below would
            // dereference null.
            if (UcFormView == null) return;

            UcFormView.FormTitle = FormTitle;
            UcFormView.BlankContent = BlankContent;
            UcFormView.SavedContent = SavedContent;
            UcFormView.EditContent = EditContent;
            UcFormView.ErrorContent = ErrorContent;
            UcFormView.SelectUrl = SelectUrl;
            UcFormView.CancelUrl = CancelUrl;
            UcFormView.ReturnUrl = ReturnUrl;
            UcFormView.NextUrl = NextUrl;
            UcFormView.PreviousUrl = PreviousUrl;
            UcFormView.LinkUrl = LinkUrl;
            UcFormView.SubmitButtonText = SubmitButtonText;
            UcFormView.SubmitButtonBlankText = SubmitButtonBlankText;
            UcFormView.SubmitButtonEditText = SubmitButtonEditText;
            // The helper gets the hosting Page itself, not this control's UcPage property.
            UcFormView.UcPage = Page;
            UcFormView.FieldSet = FieldSet;
            UcFormView.BlankContentLabel = BlankContentLabel;
            UcFormView.CancelButton = CancelButton;
            UcFormView.ClearButton = ClearButton;
            UcFormView.EditContentLabel = EditContentLabel;
            UcFormView.ErrorContentLabel = ErrorContentLabel;
            UcFormView.FormTitleLegend = FormTitleLegend;
            UcFormView.SavedContentLabel = SavedContentLabel;
            UcFormView.SubmitButton = SubmitButton;
            UcFormView.CaptchaRow = CaptchaRow;
            UcFormView.CaptchaImageRow = CaptchaImageRow;
            UcFormView.CaptchaField = CaptchaField;
            UcFormView.CaptchaVal = CaptchaVal;
            // The helper's OnInit runs only after all values are copied, so it sees the complete
            // configuration.
            UcFormView.OnInit(this, e);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (UcFormView != null) UcFormView.OnLoad(this, e);
        }
        public bool IsBoolean(object value)
        {
            // Null gives false; any other value goes through Convert.ToBoolean, so a string must
            // read True or False, and DBNull or an unconvertible value throws.
            return value != null && Convert.ToBoolean(value);
        }
        public bool IsNotZero(object value)
        {
            if (value == null) return false;
            // Null counts as zero; other values go through Convert.ToInt32, so "5" gives true
            // while 0 or "0" gives false.
            return !(Convert.ToInt32(value) == 0);
        }
        public string ToLocalTimeFormatted(object value)
        {
            if (value == null) return null;
            // The value is turned into text and parsed again with the current culture, then
            // converted to server local time and printed as day/month/year with a 24-hour clock;
            // null returns null.
            var date = DateTime.Parse(value.ToString());
            return date.ToLocalTime().ToString(DateTimeFormatString);
        }
        protected readonly string DateTimeFormatString = "dd/MM/yyyy HH:mm";
        /// <summary>
        /// Protected getters let derived controls read these settings, while outside code can only
        /// assign them.
        /// </summary>
        public string FormTitle { protected get; set; }
        public string BlankContent { protected get; set; }
        public string SavedContent { protected get; set; }
        public string EditContent { protected get; set; }
        public string ErrorContent { protected get; set; }
        public string SelectUrl { protected get; set; }
        public string CancelUrl { protected get; set; }
        public string RedirectUrl { get; set; }
        public string ReturnUrl { protected get; set; }
        public string NextUrl { protected get; set; }
        public string PreviousUrl { protected get; set; }
        public string LinkUrl { protected get; set; }
        public string SubmitButtonText { protected get; set; }
        public string SubmitButtonBlankText { protected get; set; }
        public string SubmitButtonEditText { protected get; set; }
        public IFormViewUc UcFormView { get; set; }
        public Page UcPage { get; set; }
        public HtmlGenericControl FieldSet { get; set; }
        public Label BlankContentLabel { get; set; }
        public Button CancelButton { get; set; }
        public Button ClearButton { get; set; }
        public Label EditContentLabel { get; set; }
        public Label ErrorContentLabel { get; set; }
        public HtmlGenericControl FormTitleLegend { get; set; }
        public Label SavedContentLabel { get; set; }
        public Button SubmitButton { get; set; }
        public ValidationSummary ValSum { get; set; }
        public string DropDownFirstText { get; set; }
        public string DropDownFirstValue { get; set; }

        public string DropDownNoValuesText { get; set; }
        public string CurrentFormState { get; set; }
        public HtmlGenericControl CaptchaRow { get; set; }
        public HtmlGenericControl CaptchaImageRow { get; set; }
        public TextBox CaptchaField { get; set; }
        public CaptchaControl CaptchaControl { get; set; }
        public CustomValidator CaptchaVal { get; set; }
    }
}
