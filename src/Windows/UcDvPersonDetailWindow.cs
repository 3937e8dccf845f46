/*
 * Specializes the generic details-view window for people records: it supplies the people entity
 * manager before base initialization and, when an item is created in edit mode, limits the year
 * validator to the last hundred years.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.Windows
{
    //=========================================================================

    public class UcDvPersonDetailWindow : UcDvWindow <People, PeoplePerson>
    {

        //=========================================================================

        public DropDownList TitleField { get; set; }
        
        public RangeValidator YearRanVal { get; set; }

        //=========================================================================

        public override void OnInit(object sender, EventArgs e)
        {
            // Em is assigned before base.OnInit so the manager is already in place when the base
            // initialization runs.
            Em = new EmPeople();
            base.OnInit(sender, e);
        }

        //=========================================================================

        protected override void DvControlItemCreated(object sender, EventArgs e)
        {
            base.DvControlItemCreated(sender, e);

            // mode based tasks
            if (DvControl.CurrentMode != DetailsViewMode.Edit) return;

            // edit tasks
            if (YearRanVal != null)
            {
                // The range covers the current year and the 100 years before it, both ends
                // inclusive; the bounds are strings because RangeValidator stores them as text.
                YearRanVal.MinimumValue = (DateTime.Now.Year - 100).ToString();
                YearRanVal.MaximumValue = DateTime.Now.Year.ToString();
                YearRanVal.ErrorMessage = string.Format(
                    "Please enter a value between {0} and {1}", 
                    YearRanVal.MinimumValue, YearRanVal.MaximumValue);
            }
        }
    }
}
