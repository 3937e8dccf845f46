/*
 * Grid view of log entries; it installs the log entry manager as Em before the base initialisation
 * uses it.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcGvLogEntriesWindow : UcGvWindow<LogEntries, LogEntriesLogEntry>
    {
        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmLogEntries();
            base.OnInit(sender, e);
        }
    }
}
