namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Locations entity set.
    /// </summary>
    public class EmLocations : EmBase<Locations, LocationsLocation>
    {
        /// <summary>
        /// Creates the manager of the Locations entity set.
        /// </summary>
        public EmLocations()
        {
            KeyFieldName = "Name";
            OrdinalFieldName = "Name";
        }
    }
}
