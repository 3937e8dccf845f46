using System.Linq;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the FormValidations entity set: the expressions, messages and values of the form fields.
    /// </summary>
    public class EmFormValidations : EmBase<FormValidations, FormValidationsFormValidation>
    {
        /// <summary>
        /// Returns the validation stored under the key, or null.
        /// </summary>
        public FormValidationsFormValidation SelectChildByKey(string key)
        {
            return Load().Items.FirstOrDefault(v => v.Key == key);
        }
    }
}
