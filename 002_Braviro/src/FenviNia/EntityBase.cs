/*
 * Base for records mapped to one table. A derived type calls the Define methods to register
 * columns and receives value holders. The column definitions, table name and structure are static
 * per closed type T, while each instance keeps its own holders in _values, and in _filters for key
 * columns. LoadRecord and LoadAll fill the holders from rows. Save writes the holders, with the
 * filter holders as the row's key. QueueCurrent and FlushPending keep a static pool of filter sets
 * to delete; Save first removes matching sets from that pool, so a record queued and then saved
 * again is kept.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace FenviNia
{
    /// <summary>
    /// Because T names the derived type, every static field below exists separately for each entity
    /// type, giving each its own table name, column set and delete pool.
    /// </summary>
    internal class EntityBase<T>
        where T : EntityBase<T>, new()
    {
        private static TableBuilder _structure = new TableBuilder();
        private static string _table = null;
        private static List<Dictionary<ValueHolderBase, QueryParameterBase>> pendingDeletes = new List<Dictionary<ValueHolderBase, QueryParameterBase>>();
        private static Dictionary<string, QueryParameterBase> _fields = new Dictionary<string, QueryParameterBase>();
        private Dictionary<ValueHolderBase, QueryParameterBase> _values = new Dictionary<ValueHolderBase, QueryParameterBase>();
        private Dictionary<ValueHolderBase, QueryParameterBase> _filters = new Dictionary<ValueHolderBase, QueryParameterBase>();
        private bool _loaded = false;
        private bool _deferred = false;

        /// <summary>
        /// Only the first call for a given T takes effect; later names are ignored.
        /// </summary>
        protected void SetTableName(string table)
        {
            if (_table == null)
                _table = table;
        }

        internal void CreateTable(DbConnection connection)
        {
            AppHelpers.TryExecute(connection, _structure.BuildCreateTable(_table, new QueryParameterBase[0]));
        }

        /// <summary>
        /// Selects every registered column filtered by this instance's key holders. When a row is
        /// found, its values are copied into the holders, the record is marked loaded and this
        /// instance is returned as T. With no row, null is returned and the holders keep their
        /// previous values.
        /// </summary>
        internal T LoadRecord(DbConnection connection)
        {
            SelectQueryBuilder q = SelectQueryBuilder.Select(_table);
            QueryParameterBase[] columns = _getFieldsArray();
            q.Select(columns);
            this._setFilters(q);
            RowReader row = q.Fetch(connection, _structure, false);
            if (row != null)
            {
                foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _values)
                    _getValue(row, pair.Key, pair.Value);
                row.Commit();
                this._loaded = true;
                return (T)this;
            }
            return null;
        }

        /// <summary>
        /// Deletes the rows matching each queued filter set, then empties the pool.
        /// </summary>
        internal static void FlushPending(DbConnection connection)
        {
            // Each queued filter set issues one delete against the table. The pool is emptied
            // afterwards, even when it held nothing.
            foreach (Dictionary<ValueHolderBase, QueryParameterBase> dictionary in pendingDeletes)
            {
                SelectQueryBuilder query = SelectQueryBuilder.Select(_table);
                QueryParameterBase[] columns = _getFieldsArray();
                query.Select(columns);
                _setFilters(query, dictionary);
                query.DeleteAll(connection);
            }
            pendingDeletes.Clear();
        }

        /// <summary>
        /// Only records that were loaded or matched an earlier queue entry are queued. The entry is
        /// this instance's own filter dictionary, so its holders are read again when the pool is
        /// compared or flushed.
        /// </summary>
        internal void QueueCurrent()
        {
            if (this._loaded)
                pendingDeletes.Add(this._filters);
        }

        /// <summary>
        /// Entries are compared by their rendered text rather than by reference, so a separately
        /// loaded instance with equal key values still matches. Matches are collected first and
        /// removed after the loop, because removing from a List during foreach throws.
        /// </summary>
        private void _mergePending()
        {
            List<Dictionary<ValueHolderBase, QueryParameterBase>> matched = new List<Dictionary<ValueHolderBase, QueryParameterBase>>();

            string filterText = _renderFilters(this._filters);
            foreach (Dictionary<ValueHolderBase, QueryParameterBase> queued in pendingDeletes)
            {
                string queuedText = _renderFilters(queued);
                if (queuedText == filterText)
                {
                    _loaded = true;
                    matched.Add(queued);
                }
            }

            foreach (Dictionary<ValueHolderBase, QueryParameterBase> entry in matched)
                pendingDeletes.Remove(entry);
        }

        /// <summary>
        /// Each pair renders as column name, ":=", value and ";;;", in the dictionary's order. For
        /// example, a key CodProd holding X1 gives "CodProd:=X1;;;".
        /// </summary>
        private static string _renderFilters(Dictionary<ValueHolderBase, QueryParameterBase> _items)
        {
            string filterText = "";
            foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _items)
                filterText = filterText + pair.Value.columnName + ":=" + _renderValue(pair.Key) + ";;;";
            return filterText;
        }

        /// <summary>
        /// convierte el valor a texto
        /// </summary>
        private static string _renderValue(ValueHolderBase holder)
        {
            // Date holders fall through to null, which concatenates as empty text; no date filter
            // is ever set (_setFilter has no date branch).
            if (holder.GetType() == typeof(DecimalHolder))
            {
                return ((DecimalHolder)holder).Value.ToString();
            }
            if (holder.GetType() == typeof(IntHolder))
            {
                return ((IntHolder)holder).Value.ToString();
            }
            if (holder.GetType() == typeof(StringHolder))
            {
                return ((StringHolder)holder).Value;
            }
            // Holders deriving from ObjectHolder render through the held item's GetName.
            if (holder.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                return ((ObjectHolder)holder).Value.GetName();
            }
            return null;
        }

        internal static List<T> LoadAll(DbConnection connection)
        {
            return LoadAll(connection, CreateCommand());
        }

        /// <summary>
        /// Any queued deletes for this entity type are discarded before loading. Each row gets a
        /// new T, and the holders filled are those that the new instance registered in _values. The
        /// method returns null when FetchAll returns null.
        /// </summary>
        internal static List<T> LoadAll(DbConnection connection, SelectQueryBuilder filter)
        {
            pendingDeletes.Clear();
            QueryParameterBase[] columns = _getFieldsArray();
            filter.Select(columns);
            List<T> list = new List<T>();
            List<RowReader> rows = filter.FetchAll(connection, _structure);
            if (rows != null)
            {
                foreach (RowReader row in rows)
                {
                    T val = System.Activator.CreateInstance<T>();
                    foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in val._values)
                        _getValue(row, pair.Key, pair.Value);
                    row.Commit();
                    val._loaded = true;
                    list.Add(val);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// An unfiltered select on the table; passed to LoadAll it loads every row.
        /// </summary>
        internal static SelectQueryBuilder CreateCommand()
        {
            return SelectQueryBuilder.Select(_table);
        }

        private void _setFilters(SqlWhereBuilder q)
        {
            foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _filters)
                _setFilter(q, pair.Key, pair.Value);
        }

        private static void _setFilters(SqlWhereBuilder q, Dictionary<ValueHolderBase, QueryParameterBase> w)
        {
            foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in w)
                _setFilter(q, pair.Key, pair.Value);
        }

        /// <summary>
        /// Setting _deferred here is permanent for the instance, so a later Save(connection) on the
        /// same object also runs deferred.
        /// </summary>
        internal void Save()
        {
            _deferred = true;
            Save(null);
        }

        /// <summary>
        /// Pending deletes are merged first because a match sets _loaded, which raises the priority
        /// to High. Values are set before the key filters.
        /// </summary>
        internal void Save(DbConnection connection)
        {
            this._mergePending();
            SqlStatementBuilder statement = CreateQuery();
            foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _values)
                _setCommitFilter(statement, pair.Key, pair.Value);
            this._setFilters(statement);
            statement.Execute(connection, _loaded ? Priority.High : Priority.Normal, _deferred);
        }

        /// <summary>
        /// Holders are dispatched by exact type, except ObjectHolder subclasses, which are written
        /// as text through a StringEnumField column. Any other holder type returns null and sets
        /// nothing.
        /// </summary>
        private static SqlStatementBuilder _setCommitFilter(SqlStatementBuilder f, ValueHolderBase holder, QueryParameterBase column)
        {
            if (holder.GetType() == typeof(DecimalHolder))
            {
                return f.SetDecimal((DecimalColumn)column, ((DecimalHolder)holder).Value);
            }
            if (holder.GetType() == typeof(IntHolder))
            {
                return f.SetInt((IntColumn)column, ((IntHolder)holder).Value);
            }
            if (holder.GetType() == typeof(DateTimeHolder))
            {
                return f.SetDate((DateColumn)column, ((DateTimeHolder)holder).Value);
            }
            if (holder.GetType() == typeof(StringHolder))
            {
                return f.SetText((StringColumn)column, ((StringHolder)holder).Value);
            }
            if (holder.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                return f.SetText((StringEnumField)column, ((ObjectHolder)holder).Value);
            }
            return null;
        }

        /// <summary>
        /// Unlike the writer above, there is no date branch, so date holders cannot act as filters.
        /// </summary>
        private static SqlWhereBuilder _setFilter(SqlWhereBuilder f, ValueHolderBase holder, QueryParameterBase column)
        {
            if (holder.GetType() == typeof(DecimalHolder))
            {
                return f.Set((DecimalColumn)column, ((DecimalHolder)holder).Value);
            }
            if (holder.GetType() == typeof(IntHolder))
            {
                return f.Set((IntColumn)column, ((IntHolder)holder).Value);
            }
            if (holder.GetType() == typeof(StringHolder))
            {
                return f.Set((StringColumn)column, ((StringHolder)holder).Value);
            }
            if (holder.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                return f.Set((StringEnumField)column, ((ObjectHolder)holder).Value);
            }
            return null;
        }

        /// <summary>
        /// A holder type that matches no branch is left unchanged.
        /// </summary>
        private static void _getValue(RowReader row, ValueHolderBase holder, QueryParameterBase column)
        {
            if (holder.GetType() == typeof(DecimalHolder))
            {
                ((DecimalHolder)holder).Value = ((DecimalColumn)column).ReadDecimal(row);
            }
            else if (holder.GetType() == typeof(DateTimeHolder))
            {
                ((DateTimeHolder)holder).Value = ((DateColumn)column).ReadDate(row);
            }
            else if (holder.GetType() == typeof(IntHolder))
            {
                ((IntHolder)holder).Value = ((IntColumn)column).ReadInt(row);
            }
            else if (holder.GetType() == typeof(StringHolder))
            {
                ((StringHolder)holder).Value = ((StringColumn)column).ReadString(row);
            }
            else if (holder.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                ((ObjectHolder)holder).Value = ((StringEnumField)column).GetItem(row);
            }
        }

        /// <summary>
        /// Returns a copy of the type's registered columns, so adding fields later does not alter
        /// arrays already handed to queries.
        /// </summary>
        private static QueryParameterBase[] _getFieldsArray()
        {
            return new List<QueryParameterBase>(_fields.Values).ToArray();
        }

        #region Fields
        /// <summary>
        /// campo que referencia a otra entidad
        /// </summary>
        /// <returns><seealso cref="EntityHolder{J}"/></returns>
        protected EntityHolder<J> DefineReference<J>(string name, int len, bool filt, TypedLookupItem<J> v) where J : TypedLookupItem<J>, new()
        {
            // The length goes in as the column size, with no decimals.
            EntityHolder<J> vl = _createField<EntityHolder<J>, J>(name, len, 0, filt);
            vl.Value = v;
            return vl;
        }

        /// <returns><seealso cref="StringHolder"/></returns>
        protected StringHolder DefineText(string name, int len, bool filt, string str)
        {
            // Record only fills the generic parameter; text fields need no lookup type.
            StringHolder s = _createField<StringHolder, Record>(name, len, 0, filt);
            s.Value = str;
            return s;
        }

        protected StringHolder DefineText(string name, int len)
        {
            return DefineText(name, len, false, null);
        }

        protected StringHolder DefineUnlimitedText(string name)
        {
            // A length of -1 is passed to mark the column as unlimited.
            return DefineText(name, -1, false, null);
        }

        protected IntHolder DefineInteger(string name)
        {
            return DefineInteger(name, false, 0);
        }

        protected IntHolder DefineInteger(string name, bool filt, int i)
        {
            IntHolder iu = _createField<IntHolder, Record>(name, 0, 0, filt);
            iu.Value = i;
            return iu;
        }

        protected DateTimeHolder DefineFlag(string name)
        {
            // Unlike the other Define methods, no initial value is assigned to the date holder.
            DateTimeHolder iw = _createField<DateTimeHolder, Record>(name, 0, 0, false);
            return iw;
        }

        /// <summary>
        /// <seealso cref="DecimalHolder"/>, fija el espaciado decimal
        /// </summary>
        protected DecimalHolder DefineDecimal(string name, int maxDigits, int decLength, bool filtered, decimal i)
        {
            DecimalHolder iv = _createField<DecimalHolder, Record>(name, maxDigits, decLength, filtered);
            iv.Value = i;
            return iv;
        }

        protected DecimalHolder DefineDecimal(string name)
        {
            // Defaults to 28 total digits with 4 decimals.
            return DefineDecimal(name, 28, 4);
        }

        protected DecimalHolder DefineDecimal(string name, int maxDigits, int decLength)
        {
            return DefineDecimal(name, maxDigits, decLength, false, 0);
        }

        /// <summary>
        /// Crea un campo y lo registra en la estructura de la tabla
        /// </summary>
        private W _createField<W, J>(string name, int maxDigits, int decLength, bool filtered)
            where W : ValueHolderBase, new()
            where J : TypedLookupItem<J>, new()
        {
            // The column is built and registered only the first time a name is defined for T;
            // later instances reuse it. The filtered flag adds a key column to the structure only
            // on that first definition, but it still decides per instance whether the holder joins
            // _filters.
            if (!_fields.ContainsKey(name))
            {
                QueryParameterBase r = null;
                if (typeof(W) == typeof(DecimalHolder))
                {
                    r = new DecimalColumn(_structure, name, maxDigits, decLength);
                }
                if (typeof(W) == typeof(IntHolder))
                {
                    r = new IntColumn(_structure, name);
                }
                if (typeof(W) == typeof(DateTimeHolder))
                {
                    r = new DateColumn(_structure, name);
                }
                if (typeof(W) == typeof(StringHolder))
                {
                    r = new StringColumn(_structure, name, maxDigits);
                }
                if (typeof(W) == typeof(EntityHolder<J>))
                {
                    r = new EnumField<J>(_structure, name, maxDigits);
                }
                _fields.Add(name, r);

                if (filtered)
                    _structure.AddKeyColumns(new QueryParameterBase[] { _fields[name] });
            }

            W loc = System.Activator.CreateInstance<W>();
            // Holders are the dictionary keys, so defining the same name twice in one instance
            // yields two holders bound to one column.
            this._values.Add(loc, _fields[name]);
            if (filtered)
                this._filters.Add(loc, _fields[name]);
            return loc;
        }
        #endregion

        /// <summary>
        /// Builds a write statement on the table; Save fills it with the values and key filters.
        /// </summary>
        internal static SqlStatementBuilder CreateQuery()
        {
            return SqlStatementBuilder.Create(_table);
        }
    }
}
