using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The VerifyUserResponses entity set, as kept in App_Data/VerifyUserResponses.xml.
    /// </summary>
    public class VerifyUserResponses : IDataEntities<VerifyUserResponsesVerifyUserResponse>
    {
        [XmlElement("VerifyUserResponse")]
        public VerifyUserResponsesVerifyUserResponse[] Items { get; set; }
    }

    /// <summary>
    /// A row of the VerifyUserResponses entity set.
    /// </summary>
    public class VerifyUserResponsesVerifyUserResponse : IDataEntity
    {
        public int ID { get; set; }
        public int PersonID { get; set; }
        public DateTime ResponseDateTime { get; set; }
        public string Response { get; set; }
        public bool Verified { get; set; }
    }
}
