namespace FenviTec.Common.Data.Constants
{
    /// <summary>
    /// The direction in which a list is sorted.
    /// </summary>
    public enum OrderByDirections
    {
        /// <summary>
        /// Smallest first.
        /// </summary>
        Ascending,

        /// <summary>
        /// Largest first.
        /// </summary>
        Descending
    }
}
