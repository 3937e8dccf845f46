using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data
{
    /// <summary>
    /// The FormValidations entity set, as kept in App_Data/FormValidations.xml.
    /// </summary>
    public class FormValidations : IDataEntities<FormValidationsFormValidation>
    {
        [XmlElement("FormValidation")]
        public FormValidationsFormValidation[] Items { get; set; }
    }

    /// <summary>
    /// A row of the FormValidations entity set.
    /// </summary>
    public class FormValidationsFormValidation : IDataEntity
    {
        public int ID { get; set; }
        public string Key { get; set; }
        public string ValidationExpression { get; set; }
        public string Message { get; set; }
        public string Text { get; set; }
        public string Values { get; set; }
    }
}
