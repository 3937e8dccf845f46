using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the LogEntries entity set.
    /// </summary>
    public class EmLogEntries : EmBase<LogEntries, LogEntriesLogEntry>
    {
        /// <summary>
        /// Creates the manager of the LogEntries entity set.
        /// </summary>
        public EmLogEntries()
        {
            OrdinalFieldName = "LogDateTime";
            OrdinalSortDirection = "Descending";
        }
    }
}
