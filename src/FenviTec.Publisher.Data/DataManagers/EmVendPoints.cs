using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the VendPoints entity set.
    /// </summary>
    public class EmVendPoints : EmBase<VendPoints, VendPointsVendPoint>
    {
    }
}
