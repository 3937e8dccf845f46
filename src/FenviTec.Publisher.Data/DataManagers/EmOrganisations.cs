using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Organisations entity set.
    /// </summary>
    public class EmOrganisations : EmBase<Organisations, OrganisationsOrganisation>
    {
        /// <summary>
        /// Creates the manager of the Organisations entity set.
        /// </summary>
        public EmOrganisations()
        {
            TextFieldNames = "OrganisationName";
            OrdinalFieldName = "OrganisationName";
        }
    }
}
