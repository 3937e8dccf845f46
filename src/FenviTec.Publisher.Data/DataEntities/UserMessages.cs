using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The UserMessages entity set, as kept in App_Data/UserMessages.xml.
    /// </summary>
    public class UserMessages : IDataEntities<UserMessagesUserMessage>
    {
        [XmlElement("UserMessage")]
        public UserMessagesUserMessage[] Items { get; set; }
    }

    /// <summary>
    /// A row of the UserMessages entity set.
    /// </summary>
    public class UserMessagesUserMessage : IDataEntity
    {
        public int ID { get; set; }
        public string Key { get; set; }
        public string Message { get; set; }
    }
}
