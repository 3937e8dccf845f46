/*
 * Defines the members each form view offers so calling code can drive it through this interface.
 * These include texts for the blank, saved, edit and error states, navigation URLs, submit
 * captions and the page controls behind them. It also covers a captcha group and the drop-down
 * placeholder texts.
 */
using FenviTec.Publisher.WebUI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    public interface IFormViewBase
    {
        /// <summary>
        /// The text and URL members here are set-only, so callers push values into the view but
        /// cannot read them back.
        /// </summary>
        string FormTitle { set; }
        string BlankContent { set; }
        string SavedContent { set; }
        string EditContent { set; }
        string ErrorContent { set; }
        string SelectUrl { set; }
        string CancelUrl { set; }
        /// <summary>
        /// RedirectUrl is the only URL member that can also be read back.
        /// </summary>
        string RedirectUrl { get; set; }
        string ReturnUrl { set; }
        string NextUrl { set; }
        string PreviousUrl { set; }
        string LinkUrl { set; }
        string SubmitButtonText { set; }
        string SubmitButtonBlankText { set; }
        string SubmitButtonEditText { set; }
        string CurrentFormState { set; }

        // content-item properties
        Page UcPage { get; set; }
        HtmlGenericControl FieldSet { get; set; }
        Label BlankContentLabel { get; set; }
        Button CancelButton { get; set; }
        Button ClearButton { get; set; }
        /// <summary>
        /// These labels, the legend and the submit button are set-only, unlike the blank-content
        /// label and the buttons above.
        /// </summary>
        Label EditContentLabel { set; }
        Label ErrorContentLabel { set; }
        HtmlGenericControl FormTitleLegend { set; }
        Label SavedContentLabel { set; }
        HtmlGenericControl CaptchaRow { get; set; }
        HtmlGenericControl CaptchaImageRow { get; set; }
        TextBox CaptchaField { get; set; }
        CaptchaControl CaptchaControl { get; set; }
        CustomValidator CaptchaVal { get; set; }

        Button SubmitButton { set; }
        ValidationSummary ValSum { get; set; }

        // drop down properties
        string DropDownFirstText { get; set; }
        /// <summary>
        /// The drop-down texts and value can be read and written, unlike the form texts.
        /// </summary>
        string DropDownFirstValue { get; set; }
        string DropDownNoValuesText { get; set; }
    }

}
