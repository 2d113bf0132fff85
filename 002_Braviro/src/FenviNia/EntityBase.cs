using System;
using System.Collections.Generic;
using System.Data.Common;

namespace FenviNia
{
    /// <summary>
    /// Base for records mapped to one table. Static fields are per closed type T, so the table
    /// name, columns and pending pool are shared by every T instance but kept apart from other
    /// entity types.
    /// </summary>
    internal class EntityBase<T>
        where T : EntityBase<T>, new()
    {
        private static TableBuilder _structure = new TableBuilder();
        /// <summary>
        /// Set only by instance construction (SetTableName), so at least one T must have been
        /// constructed before the static LoadAll, CreateCommand or CreateQuery is used.
        /// </summary>
        private static string _table = null;
        /// <summary>
        /// Holds the filter dictionaries of loaded records queued by QueueCurrent; FlushPending
        /// deletes their rows unless a later Save with the same filter values takes them out first.
        /// </summary>
        private static List<Dictionary<ValueHolderBase, QueryParameterBase>> newItemsPool = new List<Dictionary<ValueHolderBase, QueryParameterBase>>();
        private static Dictionary<string, QueryParameterBase> _fields = new Dictionary<string, QueryParameterBase>();
        private Dictionary<ValueHolderBase, QueryParameterBase> _values = new Dictionary<ValueHolderBase, QueryParameterBase>();
        private Dictionary<ValueHolderBase, QueryParameterBase> _filters = new Dictionary<ValueHolderBase, QueryParameterBase>();
        private bool _loaded = false;
        private bool _deferred = false;

        /// <summary>
        /// Only the first call sets the table; later calls for the same T are ignored, even with
        /// another name.
        /// </summary>
        protected void SetTableName(string table)
        {
            if (_table == null)
                _table = table;
        }

        internal void DeleteFromTable(DbConnection connection)
        {
            AppHelpers.TryExecute(connection, _structure.BuildCreateTable(_table, new QueryParameterBase[0]));
        }

        /// <summary>
        /// Fetches the row matching this instance's filter fields and fills every holder. A found
        /// row marks the instance loaded, so its next Save uses Priority.High. Returns null when
        /// nothing matches.
        /// </summary>
        internal T LoadRecord(DbConnection connection)
        {
            SelectQueryBuilder q = SelectQueryBuilder.Select(_table);
            QueryParameterBase[] eze = _getFieldsArray();
            q.Select(eze);
            this._setFilters(q);
            RowReader g = q.Fetch(connection, _structure, false);
            if (g != null)
            {
                foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _values)
                    _getValue(g, pair.Key, pair.Value);
                g.Commit();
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
            foreach (Dictionary<ValueHolderBase, QueryParameterBase> dictionary in newItemsPool)
            {
                SelectQueryBuilder x = SelectQueryBuilder.Select(_table);
                QueryParameterBase[] eze = _getFieldsArray();
                x.Select(eze);
                _setFilters(x, dictionary);
                x.DeleteAll(connection);
            }
            newItemsPool.Clear();
        }

        /// <summary>
        /// Only loaded records are queued. The instance's own filter dictionary is queued, not a
        /// copy, so changing a filter holder afterwards changes which row FlushPending deletes.
        /// </summary>
        internal void QueueCurrent()
        {
            if (this._loaded)
                newItemsPool.Add(this._filters);
        }

        /// <summary>
        /// A queued entry with the same rendered filter is taken out of the pool, so its row is not
        /// deleted on flush, and this instance is treated as loaded. Removal waits until after the
        /// loop because a List cannot change while it is enumerated.
        /// </summary>
        private void _mergePending()
        {
            List<Dictionary<ValueHolderBase, QueryParameterBase>> cyb = new List<Dictionary<ValueHolderBase, QueryParameterBase>>();

            string cyc = _renderFilt(this._filters);
            foreach (Dictionary<ValueHolderBase, QueryParameterBase> test in newItemsPool)
            {
                string ccyb = _renderFilt(test);
                if (ccyb == cyc)
                {
                    _loaded = true;
                    cyb.Add(test);
                }
            }

            foreach (Dictionary<ValueHolderBase, QueryParameterBase> trash in cyb)
                newItemsPool.Remove(trash);
        }

        /// <summary>
        /// One "column:=value;;;" piece per filter, in dictionary order. For example, CodPlato = 7
        /// gives "CodPlato:=7;;;". Two filter sets match only when the whole text is equal.
        /// </summary>
        private static string _renderFilt(Dictionary<ValueHolderBase, QueryParameterBase> _items)
        {
            string cyc = "";
            foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _items)
                cyc = cyc + pair.Value.columnName + ":=" + _renderValue(pair.Key) + ";;;";
            return cyc;
        }

        /// <summary>
        /// convierte el valor a texto
        /// </summary>
        private static string _renderValue(ValueHolderBase iq)
        {
            // Decimal and date holders fall through to null, which concatenates as empty text, so
            // their value never affects the comparison in _mergePending.
            if (iq.GetType() == typeof(IntHolder))
            {
                return ((IntHolder)iq).Value.ToString();
            }
            if (iq.GetType() == typeof(StringHolder))
            {
                return ((StringHolder)iq).Value;
            }
            if (iq.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                return ((ObjectHolder)iq).Value.GetName();
            }
            return null;
        }

        internal static List<T> LoadAll(DbConnection connection)
        {
            return LoadAll(connection, CreateCommand());
        }

        internal static List<T> LoadAll(DbConnection connection, SelectQueryBuilder filter)
        {
            // Any queued deletions are dropped before loading.
            newItemsPool.Clear();
            QueryParameterBase[] eze1 = _getFieldsArray();
            filter.Select(eze1);
            List<T> list = new List<T>();
            List<RowReader> g = filter.FetchAll(connection, _structure);
            if (g != null)
            {
                foreach (RowReader g1 in g)
                {
                    // T's constructor runs the Define calls, which is what fills val._values with
                    // one holder per column.
                    T val = System.Activator.CreateInstance<T>();
                    foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in val._values)
                        _getValue(g1, pair.Key, pair.Value);
                    g1.Commit();
                    val._loaded = true;
                    list.Add(val);
                }
                return list;
            }
            // No rows from FetchAll gives null, not an empty list.
            return null;
        }

        internal static SelectQueryBuilder CreateCommand()
        {
            SelectQueryBuilder x = SelectQueryBuilder.Select(_table);
            return x;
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

        internal void Save()
        {
            // The deferred flag is never reset, so later Save(connection) calls on this instance
            // are deferred too.
            _deferred = true;
            Save(null);
        }

        internal void Save(DbConnection connection)
        {
            // Must run first: it can set _loaded, and _loaded picks the priority below.
            this._mergePending();
            SqlStatementBuilder statement = CreateQuery();
            foreach (KeyValuePair<ValueHolderBase, QueryParameterBase> pair in _values)
                _setCommitFilter(statement, pair.Key, pair.Value);
            this._setFilters(statement);
            statement.Execute(connection, _loaded ? Priority.High : Priority.Normal, _deferred);
        }

        /// <summary>
        /// Dispatch is by exact holder type. EntityHolder types are matched as ObjectHolder
        /// subclasses. Any other type adds nothing and returns null.
        /// </summary>
        private static SqlStatementBuilder _setCommitFilter(SqlStatementBuilder f, ValueHolderBase iq, QueryParameterBase ebl)
        {
            if (iq.GetType() == typeof(DecimalHolder))
            {
                return f.SetDecimal((DecimalColumn)ebl, ((DecimalHolder)iq).Value);
            }
            if (iq.GetType() == typeof(IntHolder))
            {
                return f.SetInt((IntColumn)ebl, ((IntHolder)iq).Value);
            }
            if (iq.GetType() == typeof(DateTimeHolder))
            {
                return f.SetDate((DateColumn)ebl, ((DateTimeHolder)iq).Value);
            }
            if (iq.GetType() == typeof(StringHolder))
            {
                return f.SetText((StringColumn)ebl, ((StringHolder)iq).Value);
            }
            if (iq.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                return f.SetText((StringEnumField)ebl, ((ObjectHolder)iq).Value);
            }
            return null;
        }

        /// <summary>
        /// There is no DateTimeHolder branch, so a date field defined as a filter adds no
        /// condition.
        /// </summary>
        private static SqlWhereBuilder _setFilter(SqlWhereBuilder f, ValueHolderBase iq, QueryParameterBase ebl)
        {
            if (iq.GetType() == typeof(DecimalHolder))
            {
                return f.Set((DecimalColumn)ebl, ((DecimalHolder)iq).Value);
            }
            if (iq.GetType() == typeof(IntHolder))
            {
                return f.Set((IntColumn)ebl, ((IntHolder)iq).Value);
            }
            if (iq.GetType() == typeof(StringHolder))
            {
                return f.Set((StringColumn)ebl, ((StringHolder)iq).Value);
            }
            if (iq.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                return f.Set((StringEnumField)ebl, ((ObjectHolder)iq).Value);
            }
            return null;
        }

        /// <summary>
        /// Holder types not listed keep their current value.
        /// </summary>
        private static void _getValue(RowReader xy, ValueHolderBase iq, QueryParameterBase ebl)
        {
            if (iq.GetType() == typeof(DecimalHolder))
            {
                ((DecimalHolder)iq).Value = ((DecimalColumn)ebl).ReadDecimal(xy);
            }
            else if (iq.GetType() == typeof(DateTimeHolder))
            {
                ((DateTimeHolder)iq).Value = ((DateColumn)ebl).ReadDate(xy);
            }
            else if (iq.GetType() == typeof(IntHolder))
            {
                ((IntHolder)iq).Value = ((IntColumn)ebl).ReadInt(xy);
            }
            else if (iq.GetType() == typeof(StringHolder))
            {
                ((StringHolder)iq).Value = ((StringColumn)ebl).ReadString(xy);
            }
            else if (iq.GetType().IsSubclassOf(typeof(ObjectHolder)))
            {
                ((ObjectHolder)iq).Value = ((StringEnumField)ebl).GetItem(xy);
            }
        }

        private static QueryParameterBase[] _getFieldsArray()
        {
            // Returns a copy, so callers cannot change the column dictionary.
            return new List<QueryParameterBase>(_fields.Values).ToArray();
        }

        #region Fields
        /// <summary>
        /// campo que referencia a otra entidad
        /// </summary>
        /// <returns><seealso cref="EntityHolder{J}"/></returns>
        protected EntityHolder<J> DefineReference<J>(string name, int len, bool filt, TypedLookupItem<J> v) where J : TypedLookupItem<J>, new()
        {
            EntityHolder<J> vl = _createField<EntityHolder<J>, J>(name, len, 0, filt);
            vl.Value = v;
            return vl;
        }

        /// <returns><seealso cref="StringHolder"/></returns>
        protected StringHolder DefineText(string name, int len, bool filt, string str)
        {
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

        /// <summary>
        /// No initial value, and never a filter.
        /// </summary>
        protected DateTimeHolder DefineFlag(string name)
        {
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

        /// <summary>
        /// Defaults to 28 digits with 4 decimals, not a filter, with value 0.
        /// </summary>
        protected DecimalHolder DefineDecimal(string name)
        {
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
            // A column is created once per name for T and reused by every later instance. Key
            // columns are registered only on this first definition.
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
                // J matters only here; the other holders pass Record as filler.
                if (typeof(W) == typeof(EntityHolder<J>))
                {
                    r = new EnumField<J>(_structure, name, maxDigits);
                }
                _fields.Add(name, r);

                if (filtered)
                    _structure.AddKeyColumns(new QueryParameterBase[] { _fields[name] });
            }

            // Each instance gets its own holder, and the holder object itself is the key in
            // _values and _filters.
            W loc = System.Activator.CreateInstance<W>();
            this._values.Add(loc, _fields[name]);
            if (filtered)
                this._filters.Add(loc, _fields[name]);
            return loc;
        }
        #endregion

        internal static SqlStatementBuilder CreateQuery()
        {
            return SqlStatementBuilder.Create(_table);
        }
    }
}
