using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages one entity set kept as an XML file in the site's App_Data folder; the file is read
    /// and written on each call so that a change lasts across requests and restarts.
    /// </summary>
    /// <typeparam name="TParent">The entity set type.</typeparam>
    /// <typeparam name="TChild">The row type.</typeparam>
    public class EmBase<TParent, TChild> : IEmBase<TParent, TChild>
        where TParent : IDataEntities<TChild>
        where TChild : IDataEntity
    {
        #region Constants

        /// <summary>
        /// Any sort direction other than this one, in any case and including null, sorts ascending.
        /// </summary>
        private const string Ascending = "Ascending";
        private const string Descending = "Descending";

        /// <summary>
        /// Matches " and " in any case with any whitespace around it, so "a=1 AND b=2" splits into
        /// two clauses.
        /// </summary>
        private static readonly Regex ClauseSeparator = new Regex(@"\s+and\s+", RegexOptions.IgnoreCase);
        /// <summary>
        /// Groups are field, operator and value. LIKE must have whitespace on both sides, and the
        /// lazy value group drops trailing whitespace.
        /// </summary>
        private static readonly Regex Clause = new Regex(@"^\s*(\w+)\s*(=|<|>|\s+LIKE\s+)\s*(.*?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a manager of the entity set stored under the set's type name.
        /// </summary>
        public EmBase()
        {
            EntitySetName = typeof(TParent).Name;
            IdFieldName = "ID";
            KeyFieldName = "ID";
            TextFieldNames = "Name";
            OrdinalFieldName = "ID";
            OrdinalSortDirection = Ascending;
            // The row type name minus the set type name, plus "ID": People and PeoplePerson give
            // "PersonID". A row type name shorter than the set type name makes Substring throw.
            ForeignKeyFieldName = typeof(TChild).Name.Substring(typeof(TParent).Name.Length) + "ID";
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the name of the XML file (without extension) holding the set.</summary>
        protected string EntitySetName { get; set; }

        public string IdFieldName { get; protected set; }
        public string KeyFieldName { get; protected set; }
        public string TextFieldNames { get; protected set; }
        public string OrdinalFieldName { get; protected set; }
        public string OrdinalSortDirection { get; protected set; }
        public string ForeignKeyFieldName { get; protected set; }
        public string DefaultFilterExpressions { get; set; }
        public string Message { get; protected set; }

        /// <summary>
        /// Gets the folder of the data files: the site's App_Data, or the AppDomain's DataDirectory.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                // An AppDomain DataDirectory wins. A hosted site falls back to its mapped
                // App_Data, and anything else to App_Data under the base directory.
                var directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(directory) && HostingEnvironment.IsHosted)
                {
                    directory = HostingEnvironment.MapPath("~/App_Data");
                }

                return directory ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            }
        }

        private string FilePath
        {
            get { return Path.Combine(DataDirectory, EntitySetName + ".xml"); }
        }

        #endregion

        #region Select

        public virtual TChild[] Select(string sortExpression, string sortDirection, string filterExpressions)
        {
            IEnumerable<TChild> rows = Filter(Load().Items, filterExpressions);

            // Without a sort expression the ordinal field and direction apply, and any given
            // sortDirection is ignored.
            if (string.IsNullOrEmpty(sortExpression))
            {
                sortExpression = OrdinalFieldName;
                sortDirection = OrdinalSortDirection;
            }

            return OrderRows(rows, sortExpression, Descending.Equals(sortDirection, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// Returns the rows ordered on the named field, keeping the order of equal rows.
        /// </summary>
        protected static IEnumerable<TChild> OrderRows(IEnumerable<TChild> rows, string fieldName, bool descending)
        {
            var comparer = new DataEntitiesDataEntityComparer<TChild>(fieldName);
            // LINQ ordering is stable, so rows the comparer ranks equal keep their file order.
            return descending ? rows.OrderByDescending(row => row, comparer) : rows.OrderBy(row => row, comparer);
        }

        /// <summary>
        /// Returns the row with the given ID as an array, for a details view.
        /// </summary>
        public TChild[] SelectById(int ID)
        {
            TChild child = SelectChildById(ID);
            // An empty array, never null, when no row has the ID.
            return Equals(child, default(TChild)) ? new TChild[0] : new[] { child };
        }

        public virtual TChild SelectChildById(int id)
        {
            return Load().Items.FirstOrDefault(row => row.ID == id);
        }

        public TParent SelectChildrenByFilterExpressions(string filterExpressions)
        {
            TParent parent = Activator.CreateInstance<TParent>();
            parent.Items = Select(null, null, filterExpressions);
            return parent;
        }

        public int GetNewRecordId()
        {
            TChild[] rows = Load().Items;
            // One more than the highest ID, or 1 for an empty set; a gap below the highest ID is
            // never refilled.
            return rows.Length == 0 ? 1 : rows.Max(row => row.ID) + 1;
        }

        #endregion

        #region Insert and Update

        /// <summary>
        /// Adds the row under the next free ID and returns that ID.
        /// </summary>
        public virtual int Insert(TChild child)
        {
            // The interned path gives every manager of the same file in this process one lock
            // object. Load and GetNewRecordId take it again, which Monitor allows on the same
            // thread, so reading the next ID and saving cannot interleave with another insert.
            lock (string.Intern(FilePath))
            {
                TParent parent = Load();
                var rows = new List<TChild>(parent.Items);
                // The ID is written into the caller's object, so the caller sees it after the
                // call.
                child.ID = GetNewRecordId();
                rows.Add(child);
                parent.Items = rows.ToArray();
                Save(parent);
                return child.ID;
            }
        }

        /// <summary>
        /// Replaces the row that has the child's ID; returns the ID, or 0 and a Message when there is none.
        /// </summary>
        public virtual int Update(TChild child)
        {
            lock (string.Intern(FilePath))
            {
                TParent parent = Load();
                TChild[] rows = parent.Items;
                int index = Array.FindIndex(rows, row => row.ID == child.ID);
                if (index < 0)
                {
                    Message = NotFound(child.ID);
                    return 0;
                }

                // rows is the parent's own array, so replacing the element in place is what Save
                // writes.
                rows[index] = child;
                Save(parent);
                return child.ID;
            }
        }

        /// <summary>
        /// Applies to the stored row the fields that differ between the old and the new values of a form.
        /// </summary>
        public virtual int Update(TChild oldchild, TChild child)
        {
            lock (string.Intern(FilePath))
            {
                TChild stored = SelectChildById(child.ID);
                if (Equals(stored, default(TChild)))
                {
                    Message = NotFound(child.ID);
                    return 0;
                }

                // Only fields the form changed overwrite the stored row, so other fields keep
                // their stored values. Equals compares boxed values by value.
                foreach (PropertyInfo property in typeof(TChild).GetProperties().Where(p => p.CanWrite))
                {
                    object value = property.GetValue(child, null);
                    if (!Equals(property.GetValue(oldchild, null), value))
                    {
                        property.SetValue(stored, value, null);
                    }
                }

                // The nested Update takes the same lock again on this thread and reloads the file
                // before saving.
                return Update(stored);
            }
        }

        /// <summary>
        /// Stores the fields of a joined row in the row with its ID in the set that the join reads them from.
        /// </summary>
        protected int UpdateStored<TStoredParent, TStoredChild>(EmBase<TStoredParent, TStoredChild> stored, TChild child)
            where TStoredParent : IDataEntities<TStoredChild>
            where TStoredChild : IDataEntity
        {
            TStoredChild row = stored.SelectChildById(child.ID);
            // The stored row is looked up by the joined row's ID, so copying fields keeps that ID.
            // A row missing from the stored set gives 0.
            int id = Equals(row, default(TStoredChild)) ? 0 : stored.Update(CopyFields(child, row));
            Message = id > 0 ? null : NotFound(child.ID);
            return id;
        }

        private static string NotFound(int id)
        {
            return string.Format("Record {0} was not found.", id);
        }

        #endregion

        #region Storage

        /// <summary>
        /// Reads the entity set from its XML file; an empty set when there is no file. Items is never null.
        /// </summary>
        protected virtual TParent Load()
        {
            TParent parent = Activator.CreateInstance<TParent>();
            lock (string.Intern(FilePath))
            {
                if (File.Exists(FilePath))
                {
                    using (var stream = File.OpenRead(FilePath))
                    {
                        parent = (TParent)new XmlSerializer(typeof(TParent)).Deserialize(stream);
                    }
                }
            }

            // A file without an Items element still yields an empty array, so callers never test
            // for null.
            parent.Items = parent.Items ?? new TChild[0];
            return parent;
        }

        /// <summary>
        /// Writes the entity set to its XML file.
        /// </summary>
        protected virtual void Save(TParent parent)
        {
            // File.Create truncates the file. The callers hold the file lock here, so a reader
            // never sees a half-written file.
            using (var stream = File.Create(FilePath))
            {
                new XmlSerializer(typeof(TParent)).Serialize(stream, parent);
            }
        }

        /// <summary>
        /// Copies onto the target the fields of the source that the target has, e.g. to store a joined row.
        /// </summary>
        protected static T CopyFields<T>(object source, T target)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                // Fields are matched by name only, and a matching name must hold a value
                // assignable to the target's field.
                PropertyInfo sourceProperty = source.GetType().GetProperty(property.Name);
                if (sourceProperty != null)
                {
                    property.SetValue(target, sourceProperty.GetValue(source, null), null);
                }
            }

            return target;
        }

        #endregion

        #region Filter Expressions

        /// <summary>
        /// Keeps the rows that match every clause: clauses are joined by " and ", each is
        /// Field op value with =, &lt;, &gt; or LIKE, the value quoted ('x', '' inside) or bare.
        /// The expressions are a format string: {{ and }} stand for { and }.
        /// </summary>
        protected IEnumerable<TChild> Filter(IEnumerable<TChild> rows, string filterExpressions)
        {
            if (string.IsNullOrWhiteSpace(filterExpressions))
            {
                return rows;
            }

            // Format-string escapes are undone first, so "{{0}}" filters on the literal "{0}".
            string expressions = filterExpressions.Replace("{{", "{").Replace("}}", "}");
            foreach (string clause in SplitClauses(expressions))
            {
                Match match = Clause.Match(clause);
                if (!match.Success)
                {
                    throw new ArgumentException(string.Format("Filter expression '{0}' cannot be read.", clause));
                }

                PropertyInfo property = typeof(TChild).GetProperty(match.Groups[1].Value);
                if (property == null)
                {
                    throw new ArgumentException(string.Format("Field '{0}' is not in {1}.", match.Groups[1].Value, EntitySetName));
                }

                string op = match.Groups[2].Value.Trim().ToUpperInvariant();
                string text = match.Groups[3].Value;
                // Only a value wrapped in quotes is unquoted; a lone "'" stays as it is.
                // 'O''Brien' becomes O'Brien.
                if (text.Length > 1 && text.StartsWith("'") && text.EndsWith("'"))
                {
                    text = text.Substring(1, text.Length - 2).Replace("''", "'");
                }

                if (op == "LIKE")
                {
                    // Regex.Escape leaves % and _ untouched, so they still become .* and . here.
                    // 'Jo%' matches "John" in any case.
                    var like = new Regex("^" + Regex.Escape(text).Replace("%", ".*").Replace("_", ".") + "$",
                                         RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    // A null field is matched as an empty string. Each clause narrows the list
                    // left by the one before, so every clause must hold.
                    rows = rows.Where(row => like.IsMatch(Convert.ToString(property.GetValue(row, null)) ?? string.Empty)).ToList();
                    continue;
                }

                object value = ConvertValue(text, property.PropertyType);
                rows = rows.Where(row => Compare(property.GetValue(row, null), value, op)).ToList();
            }

            return rows;
        }

        private static IEnumerable<string> SplitClauses(string expressions)
        {
            // split on " and " outside quoted values
            var clauses = new List<string>();
            int start = 0;
            bool quoted = false;
            for (int i = 0; i < expressions.Length; i++)
            {
                if (expressions[i] == '\'')
                {
                    // A doubled quote inside a value flips the flag twice, so the text after it
                    // still counts as quoted.
                    quoted = !quoted;
                    continue;
                }

                // A separator counts only where it starts exactly at i, and never inside quotes.
                Match separator = quoted ? Match.Empty : ClauseSeparator.Match(expressions, i);
                if (separator.Success && separator.Index == i)
                {
                    clauses.Add(expressions.Substring(start, i - start));
                    start = i + separator.Length;
                    // Stepping back one lets the loop increment land on the first character of the
                    // next clause.
                    i = start - 1;
                }
            }

            clauses.Add(expressions.Substring(start));
            // Blank clauses, such as after a trailing " and ", are dropped.
            return clauses.Where(clause => !string.IsNullOrWhiteSpace(clause));
        }

        private static object ConvertValue(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }

            if (type == typeof(DateTime))
            {
                // Dates follow the server's current culture, while other non-string types convert
                // with the invariant culture.
                return DateTime.Parse(text, CultureInfo.CurrentCulture);
            }

            if (type == typeof(bool))
            {
                // Only "true" or "false" in any case; any other text throws a FormatException.
                return bool.Parse(text);
            }

            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static bool Compare(object fieldValue, object value, string op)
        {
            // Strings compare ordinally and ignore case; other types must be IComparable. A null
            // field sorts before any value.
            int result = fieldValue is string
                             ? string.Compare((string)fieldValue, (string)value, StringComparison.OrdinalIgnoreCase)
                             : Comparer<object>.Default.Compare(fieldValue, value);

            // LIKE has been handled by the caller, so anything other than = or < here means >.
            return op == "=" ? result == 0 : op == "<" ? result < 0 : result > 0;
        }

        #endregion
    }
}
