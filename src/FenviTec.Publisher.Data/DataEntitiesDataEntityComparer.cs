using System;
using System.Collections.Generic;
using System.Reflection;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data
{
    /// <summary>
    /// Compares two rows by the value of one of their fields (text without regard to case).
    /// </summary>
    /// <typeparam name="T">The row type.</typeparam>
    public class DataEntitiesDataEntityComparer<T> : IComparer<T> where T : IDataEntity
    {
        private readonly PropertyInfo _property;

        /// <summary>
        /// Creates a comparer on the named field, or on the ID when the type has no such field.
        /// </summary>
        public DataEntitiesDataEntityComparer(string fieldName)
        {
            _property = typeof(T).GetProperty(fieldName ?? "ID") ?? typeof(T).GetProperty("ID");
        }

        public int Compare(T x, T y)
        {
            object first = _property.GetValue(x, null);
            object second = _property.GetValue(y, null);

            if (first is string || second is string)
            {
                return string.Compare((string)first, (string)second, StringComparison.OrdinalIgnoreCase);
            }

            return Comparer<object>.Default.Compare(first, second);
        }
    }
}
