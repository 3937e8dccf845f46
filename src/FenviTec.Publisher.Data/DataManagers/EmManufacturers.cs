using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Manufacturers entity set.
    /// </summary>
    public class EmManufacturers : EmBase<Manufacturers, ManufacturersManufacturer>
    {
        /// <summary>
        /// Creates the manager of the Manufacturers entity set.
        /// </summary>
        public EmManufacturers()
        {
            TextFieldNames = "ManufacturerName";
            OrdinalFieldName = "ManufacturerName";
        }
    }
}
