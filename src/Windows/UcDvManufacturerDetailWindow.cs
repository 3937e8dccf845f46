/*
 * Details-view window for manufacturers. OnInit assigns a new EmManufacturers to Em before running
 * the base initialisation, so the base uses that manager.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvManufacturerDetailWindow : UcDvWindow<Manufacturers, ManufacturersManufacturer>
    {
        #region Overrides of UcDvWindow

        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmManufacturers();
            base.OnInit(sender, e);
        }

        #endregion
    }
}
