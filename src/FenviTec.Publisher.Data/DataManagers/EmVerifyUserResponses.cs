using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the VerifyUserResponses entity set.
    /// </summary>
    public class EmVerifyUserResponses : EmBase<VerifyUserResponses, VerifyUserResponsesVerifyUserResponse>
    {
        /// <summary>
        /// Creates the manager of the VerifyUserResponses entity set.
        /// </summary>
        public EmVerifyUserResponses()
        {
            // The newest responses come first unless a window sorts otherwise.
            OrdinalFieldName = "ResponseDateTime";
            OrdinalSortDirection = "Descending";
        }
    }
}
