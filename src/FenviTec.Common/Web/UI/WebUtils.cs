using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Common.System.String;

namespace FenviTec.Common.Web.UI
{
    /// <summary>
    /// Reads values from the current request's query string and from form controls.
    /// </summary>
    public static class WebUtils
    {
        /// <summary>
        /// Returns the value of a query-string parameter of the current request.
        /// </summary>
        /// <param name="key">The parameter name.</param>
        /// <returns>The value, or null when there is no current request or the parameter is absent.</returns>
        public static string GetValueFromQueryStringAsString(string key)
        {
            var context = HttpContext.Current;
            if (context == null || string.IsNullOrEmpty(key))
            {
                return null;
            }
            return context.Request.QueryString[key];
        }

        /// <summary>
        /// Returns the value of a query-string parameter of the current request as an integer.
        /// </summary>
        /// <param name="key">The parameter name.</param>
        /// <returns>The value, or 0 when the parameter is absent or not an integer.</returns>
        public static int GetValueFromQueryStringAsInt(string key)
        {
            return GetValueFromQueryStringAsString(key).ToInt32();
        }

        /// <summary>
        /// Returns the trimmed value of a form control: the text of a <see cref="TextBox"/>,
        /// the selected value of a <see cref="ListControl"/> (drop-down list, radio button list...)
        /// or the value of a <see cref="HiddenField"/>.
        /// </summary>
        /// <param name="control">The control; may be null.</param>
        /// <returns>The value, or null for a null control or a control of another kind.</returns>
        public static string GetValueFromControlAsString(Control control)
        {
            string value = null;

            var textBox = control as TextBox;
            if (textBox != null)
            {
                value = textBox.Text;
            }

            var listControl = control as ListControl;
            if (listControl != null)
            {
                value = listControl.SelectedValue;
            }

            var hiddenField = control as HiddenField;
            if (hiddenField != null)
            {
                value = hiddenField.Value;
            }

            return value == null ? null : value.Trim();
        }

        /// <summary>
        /// Returns the value of a form control (see <see cref="GetValueFromControlAsString"/>) as an integer.
        /// </summary>
        /// <param name="control">The control; may be null.</param>
        /// <returns>The value, or 0 when the control is null or empty or its value is not an integer.</returns>
        public static int GetValueFromControlAsInt(Control control)
        {
            return GetValueFromControlAsString(control).ToInt32();
        }

        /// <summary>
        /// Returns the value of a form control (see <see cref="GetValueFromControlAsString"/>) as a date,
        /// read with the current culture.
        /// </summary>
        /// <param name="control">The control; may be null.</param>
        /// <returns>The date, or <see cref="DateTime.MinValue"/> when the control is null or empty or its value is not a date.</returns>
        public static DateTime GetValueFromControlAsDateTime(Control control)
        {
            var value = GetValueFromControlAsString(control);
            DateTime result;
            if (string.IsNullOrEmpty(value) ||
                !DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out result))
            {
                return DateTime.MinValue;
            }
            return result;
        }
    }
}
