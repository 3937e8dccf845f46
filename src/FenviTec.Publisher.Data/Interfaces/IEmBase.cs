namespace FenviTec.Publisher.Data.Interfaces
{
    /// <summary>
    /// An entity manager: selects, sorts, filters and stores the rows of one entity set.
    /// </summary>
    /// <typeparam name="TParent">The entity set type.</typeparam>
    /// <typeparam name="TChild">The row type.</typeparam>
    public interface IEmBase<TParent, TChild>
        where TParent : IDataEntities<TChild>
        where TChild : IDataEntity
    {
        /// <summary>Gets the name of the primary key field.</summary>
        string IdFieldName { get; }

        /// <summary>Gets the name of the field that identifies a row to people.</summary>
        string KeyFieldName { get; }

        /// <summary>Gets the comma separated names of the fields that describe a row.</summary>
        string TextFieldNames { get; }

        /// <summary>Gets the name of the field that orders the rows.</summary>
        string OrdinalFieldName { get; }

        /// <summary>Gets the direction in which the rows are ordered.</summary>
        string OrdinalSortDirection { get; }

        /// <summary>Gets the name under which other entity sets refer to a row.</summary>
        string ForeignKeyFieldName { get; }

        /// <summary>Gets or sets the filter expressions used when a window sets none.</summary>
        string DefaultFilterExpressions { get; set; }

        /// <summary>Gets why the last call failed.</summary>
        string Message { get; }

        /// <summary>Returns the sorted and filtered rows.</summary>
        TChild[] Select(string sortExpression, string sortDirection, string filterExpressions);

        /// <summary>Returns the row with the given ID, or null.</summary>
        TChild SelectChildById(int id);

        /// <summary>Returns the entity set holding the rows that match the filter expressions.</summary>
        TParent SelectChildrenByFilterExpressions(string filterExpressions);

        /// <summary>Returns the next free ID.</summary>
        int GetNewRecordId();
    }
}
