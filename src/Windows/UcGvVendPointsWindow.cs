namespace FenviTec.Publisher.WebUI.Windows
{
    using System;
    using FenviTec.Publisher.Data.DataEntities;
    using FenviTec.Publisher.Data.DataManagers;

    /// <summary>
    /// Represents a general functionnality for a "Edit on Gridview" html window.
    /// </summary>
    public class UcGvVendPointsWindow : UcGvWindow<VendPoints, VendPointsVendPoint>
    {
        public override void OnInit(object sender, EventArgs e)
        {
            // Assigned before base.OnInit so Em is already set while the base initialisation runs.
            Em = new EmVendPoints();

            base.OnInit(sender, e);
        }
    }
}
