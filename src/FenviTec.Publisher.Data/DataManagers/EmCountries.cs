using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Countries entity set.
    /// </summary>
    public class EmCountries : EmBase<Countries, CountriesCountry>
    {
        /// <summary>
        /// Creates the manager of the Countries entity set.
        /// </summary>
        public EmCountries()
        {
            OrdinalFieldName = "Name";
        }
    }
}
