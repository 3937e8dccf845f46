using System;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvManufacturerDetailWindow : UcDvWindow<FenviTec.Publisher.Data.DataEntities.Manufacturers, FenviTec.Publisher.Data.DataEntities.ManufacturersManufacturer>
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
