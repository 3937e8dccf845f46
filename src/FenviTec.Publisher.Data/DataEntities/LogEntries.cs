using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The LogEntries entity set, as kept in App_Data/LogEntries.xml.
    /// </summary>
    public class LogEntries : IDataEntities<LogEntriesLogEntry>
    {
        [XmlElement("LogEntry")]
        public LogEntriesLogEntry[] Items { get; set; }
    }

    /// <summary>
    /// A row of the LogEntries entity set.
    /// </summary>
    public class LogEntriesLogEntry : IDataEntity
    {
        public int ID { get; set; }
        public DateTime LogDateTime { get; set; }
        public string Level { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public int PersonID { get; set; }
    }
}
