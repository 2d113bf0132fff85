/*
 * Base for table-backed entities where T is the subclass itself, giving each entity type its own
 * static schema, table name, field registry and pending-delete list. Columns are registered
 * through the Add methods; LoadAll builds rows with new T() and reads only fields that instance
 * registered, so registration must happen during construction. Save and LoadAll read rows and mark
 * instances loaded; SaveChanges updates a loaded instance or inserts otherwise. AddToPendingBatch
 * queues keys for SaveAllPending to delete, and a later SaveChanges with equal key values
 * withdraws that entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;

namespace FenviNia
{
    class PersistentEntity<T> where T : PersistentEntity<T>, new()
    {
        /// <summary>
        /// Static in a generic class, so each closed PersistentEntity&lt;T&gt; has its own copy of
        /// these four fields, shared by all instances of that T.
        /// </summary>
        private static Schema schema = new Schema();
        private static string tableName = null;
        /// <summary>
        /// Holds the keyFields dictionaries themselves, so what gets deleted reflects the key
        /// params' values when SaveAllPending runs.
        /// </summary>
        private static List<Dictionary<ParamBase, RecordField>> pendingDeletes = new List<Dictionary<ParamBase, RecordField>>();
        /// <summary>
        /// Maps column name to the one RecordField all instances of T share; the first registration
        /// of a name fixes its type and length.
        /// </summary>
        private static Dictionary<string, RecordField> fieldRegistry = new Dictionary<string, RecordField>();

        private Dictionary<ParamBase, RecordField> fields = new Dictionary<ParamBase, RecordField>();
        /// <summary>
        /// Subset of fields registered with isKey; these supply query conditions and the
        /// pending-delete signature.
        /// </summary>
        private Dictionary<ParamBase, RecordField> keyFields = new Dictionary<ParamBase, RecordField>();
        /// <summary>
        /// Chooses Update over Insert in SaveChanges; set after a read and when a matching pending
        /// delete is withdrawn.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Set by the parameterless SaveChanges; no member here clears it, so later saves of this
        /// instance also pass true to writer.Save.
        /// </summary>
        private bool queued;

        protected void SetTableName(string name)
        {
            // Only the first call per T takes effect, so repeated construction does not reset the
            // table name.
            if (PersistentEntity<T>.tableName == null)
            {
                PersistentEntity<T>.tableName = name;
            }
        }
        
        internal void RunBaseQuery(DbConnection connection)
        {
            // tableName must already be set through some instance of T; the schema builds the
            // statement with an empty field list.
            AppHelpers.TryExecuteCommand(connection, PersistentEntity<T>.schema.BuildSql(PersistentEntity<T>.tableName, new RecordField[0]));
        }

        /// <summary>
        /// Reads rather than writes: fetches the row matching the key params, copies every column
        /// into this instance's params and returns this marked loaded, or default(T), null for a
        /// class, when no row matches.
        /// </summary>
        internal T Save(DbConnection connection)
        {
            SelectQuery query = SelectQuery.Create(PersistentEntity<T>.tableName);
            RecordField[] columns = PersistentEntity<T>.GetRegisteredFields();
            query.AddColumns(columns);
            this.ApplyKeyConditions(query);
            DataRecord record = query.Fetch(connection, PersistentEntity<T>.schema, false);
            if(record != null)
            {
                foreach(KeyValuePair<ParamBase, RecordField> entry in fields)
                {
                    PersistentEntity<T>.ReadValue(record, entry.Key, entry.Value);
                }
                record.Release();
                isLoaded = true;
                return (T)(object)this;
            }
            return default(T);
        }

        /// <summary>
        /// One delete per queued key set. The list is emptied afterwards, so a second call issues
        /// no deletes until more are queued.
        /// </summary>
        internal static void SaveAllPending(DbConnection connection)
        {
            foreach(Dictionary<ParamBase, RecordField> keys in pendingDeletes)
            {
                SelectQuery query = SelectQuery.Create(PersistentEntity<T>.tableName);
                RecordField[] columns = PersistentEntity<T>.GetRegisteredFields();
                query.AddColumns(columns);
                PersistentEntity<T>.ApplyKeyConditions(query, keys);
                query.Delete(connection);
            }
            pendingDeletes.Clear();
        }

        internal void AddToPendingBatch()
        {
            // An instance never read or matched stays out of the list; calling twice queues the
            // same dictionary twice.
            if (isLoaded)
            {
                PersistentEntity<T>.pendingDeletes.Add(keyFields);
            }
        }

        private void RemoveMatchingPending()
        {
            // Compares signatures, not references, so another instance with equal key values also
            // withdraws a queued delete. Matches are gathered first because removing from
            // pendingDeletes inside its own foreach would throw. Any match marks this instance
            // loaded, so its next write is an update.
            List<Dictionary<ParamBase, RecordField>> matches = new List<Dictionary<ParamBase, RecordField>>();
            string signature = PersistentEntity<T>.BuildKeySignature(keyFields);
            foreach(Dictionary<ParamBase, RecordField> pending in PersistentEntity<T>.pendingDeletes)
            {
                string pendingSignature = PersistentEntity<T>.BuildKeySignature(pending);
                if(pendingSignature == signature)
                {
                    isLoaded = true;
                    matches.Add(pending);
                }
            }
            foreach(Dictionary<ParamBase, RecordField> match in matches)
            {
                PersistentEntity<T>.pendingDeletes.Remove(match);
            }
        }

        private static string BuildKeySignature(Dictionary<ParamBase, RecordField> keys)
        {
            string result = "";
            foreach(KeyValuePair<ParamBase, RecordField> entry in keys)
            {
                // Example: one IntParam key on a field named Id holding 7 gives Id:=7;;; and each
                // further key appends its own segment in dictionary order.
                result = result + entry.Value.FieldName + ":=" + PersistentEntity<T>.FormatParamValue(entry.Key) + ";;;";
            }
            return result;
        }

        private static string FormatParamValue(ParamBase param)
        {
            // Exact-type checks except for EntityParam subclasses; decimal and date params return
            // null, which adds nothing after the field name.
            if(param.GetType() == typeof(IntParam))
            {
                return string.Concat(((IntParam)(object)param).Value);
            }
            if(param.GetType() == typeof(StringParam))
            {
                return ((StringParam)(object)param).Value;
            }
            if (param.GetType().IsSubclassOf(typeof(EntityParam)))
            {
                return ((EntityParam)(object)param).Value.GetName();
            }
            return null;
        }

        internal static List<T> LoadAll(DbConnection connection)
        {
            // Runs with a query carrying only the table name and no conditions.
            return PersistentEntity<T>.LoadAll(connection, PersistentEntity<T>.CreateSelectQuery());
        }

        internal static List<T> LoadAll(DbConnection connection, SelectQuery query)
        {
            // Loading drops every queued delete of this T before reading.
            PersistentEntity<T>.pendingDeletes.Clear();
            RecordField[] columns = PersistentEntity<T>.GetRegisteredFields();
            query.AddColumns(columns);
            List<T> result = new List<T>();
            List<DataRecord> records = query.FetchAll(connection, PersistentEntity<T>.schema);
            // A null from FetchAll yields null rather than an empty list.
            if(records != null)
            {
                T entity;
                foreach(DataRecord record in records)
                {
                    entity = new T();
                    // The cast is needed to reach the private fields through a variable typed as
                    // T.
                    foreach(KeyValuePair<ParamBase, RecordField> entry in ((PersistentEntity<T>)entity).fields)
                    {
                        PersistentEntity<T>.ReadValue(record, entry.Key, entry.Value);
                    }
                    record.Release();
                    ((PersistentEntity<T>)entity).isLoaded = true;
                    result.Add(entity);
                }
                return result;
            }
            return null;
        }
        
        internal static SelectQuery CreateSelectQuery()
        {
            SelectQuery query = SelectQuery.Create(PersistentEntity<T>.tableName);
            return query;
        }

        private void ApplyKeyConditions(SqlQueryBase query)
        {
            foreach(KeyValuePair<ParamBase, RecordField> entry in keyFields)
            {
                PersistentEntity<T>.AddKeyCondition(query, entry.Key, entry.Value);
            }
        }

        private static void ApplyKeyConditions(SqlQueryBase query, Dictionary<ParamBase, RecordField> keys)
        {
            foreach(KeyValuePair<ParamBase, RecordField> entry in keys)
            {
                PersistentEntity<T>.AddKeyCondition(query, entry.Key, entry.Value);
            }
        }

        internal void SaveChanges()
        {
            // Sets queued, then delegates with a null connection that writer.Save receives as
            // given.
            queued = true;
            this.SaveChanges(null);
        }

        internal void SaveChanges(DbConnection connection)
        {
            // Must run before the mode is chosen, since withdrawing a matching delete sets
            // isLoaded and turns an insert into an update.
            this.RemoveMatchingPending();
            SqlRecordWriter writer = PersistentEntity<T>.CreateWriteQuery();
            // Every field, keys included, is written; ApplyKeyConditions then adds conditions on
            // the key fields.
            foreach(KeyValuePair<ParamBase, RecordField> entry in fields)
            {
                PersistentEntity<T>.WriteValue(writer, entry.Key, entry.Value);
            }
            this.ApplyKeyConditions(writer);
            writer.Save(connection, isLoaded ? AccessMode.Update : AccessMode.Insert, queued);
        }

        private static SqlRecordWriter WriteValue(SqlRecordWriter writer, ParamBase param, RecordField field)
        {
            // Dispatch on the param's exact runtime type; any other param type writes nothing and
            // returns null.
            if(param.GetType() == typeof(DecimalParam))
            {
                return writer.SetValue((DecimalField)(object)field, ((DecimalParam)(object)param).Value);
            }
            if (param.GetType() == typeof(IntParam))
            {
                return writer.SetValue((IntField)(object)field, ((IntParam)(object)param).Value);
            }
            if (param.GetType() == typeof(DateParam))
            {
                return writer.SetValue((DateField)(object)field, ((DateParam)(object)param).Value);
            }
            if (param.GetType() == typeof(StringParam))
            {
                return writer.SetValue((StringField)(object)field, ((StringParam)(object)param).Value);
            }
            if (param.GetType().IsSubclassOf(typeof(EntityParam)))
            {
                return writer.SetValue((EnumBinding)(object)field, ((EntityParam)(object)param).Value);
            }
            return null;
        }

        private static SqlQueryBase AddKeyCondition(SqlQueryBase query, ParamBase param, RecordField field)
        {
            // No DateParam branch: AddFlagField, the only creator of date params here, registers
            // them with isKey false, so they never reach keyFields.
            if (param.GetType() == typeof(DecimalParam))
            {
                return query.AddCondition((DecimalField)(object)field, ((DecimalParam)(object)param).Value);
            }
            if (param.GetType() == typeof(IntParam))
            {
                return query.AddCondition((IntField)(object)field, ((IntParam)(object)param).Value);
            }
            if (param.GetType() == typeof(StringParam))
            {
                return query.AddCondition((StringField)(object)field, ((StringParam)(object)param).Value);
            }
            if (param.GetType().IsSubclassOf(typeof(EntityParam)))
            {
                return query.AddCondition((EnumBinding)(object)field, ((EntityParam)(object)param).Value);
            }
            return null;
        }

        private static void ReadValue(DataRecord record, ParamBase param, RecordField field)
        {
            if(param.GetType() == typeof(DecimalParam))
            {
                ((DecimalParam)(object)param).Value = ((DecimalField)(object)field).GetValue(record);
                return;
            }
            if(param.GetType() == typeof(DateParam))
            {
                ((DateParam)(object)param).Value = ((DateField)(object)field).GetValue(record);
                return;
            }
            if (param.GetType() == typeof(IntParam))
            {
                ((IntParam)(object)param).Value = ((IntField)(object)field).GetValue(record);
                return;
            }
            if (param.GetType() == typeof(StringParam))
            {
                ((StringParam)(object)param).Value = ((StringField)(object)field).GetValue(record);
            }
            if (param.GetType().IsSubclassOf(typeof(EntityParam)))
            {
                ((EntityParam)(object)param).Value = ((EnumBinding)(object)field).GetEntry(record);
            }
        }

        private static RecordField[] GetRegisteredFields()
        {
            // A fresh array of every registered column for T, in the registry's enumeration order.
            return new List<RecordField>(PersistentEntity<T>.fieldRegistry.Values).ToArray<RecordField>();
        }

        protected TypedEntityParam<TEnum> AddReferenceField<TEnum>(string name, int length, bool isKey, StringEnum<TEnum> value) where TEnum : StringEnum<TEnum>, new()
        {
            TypedEntityParam<TEnum> param = this.RegisterField<TypedEntityParam<TEnum>, TEnum>(name, length, 0, isKey);
            param.Value = value;
            return param;
        }

        protected StringParam AddTextField(string name, int length, bool isKey, string value)
        {
            StringParam param = this.RegisterField<StringParam, DefaultEntity>(name, length, 0, isKey);
            param.Value = value;
            return param;
        }

        protected StringParam AddTextField(string name, int length)
        {
            return this.AddTextField(name, length, false, null);
        }

        protected StringParam AddMemoField(string name)
        {
            // Text field of length -1, passed unchanged to StringField.
            return this.AddTextField(name, -1, false, null);
        }

        protected IntParam AddIntField(string name)
        {
            return this.AddIntField(name, false, 0);
        }

        protected IntParam AddIntField(string name, bool isKey, int value)
        {
            IntParam param = this.RegisterField<IntParam, DefaultEntity>(name, 0, 0, isKey);
            param.Value = value;
            return param;
        }

        protected DateParam AddFlagField(string name)
        {
            // Non-key DateParam with no initial value.
            DateParam param = this.RegisterField<DateParam, DefaultEntity>(name, 0, 0, false);
            return param;
        }

        protected DecimalParam AddDecimalField(string name, int precision, int scale, bool isKey, decimal value)
        {
            DecimalParam param = this.RegisterField<DecimalParam, DefaultEntity>(name, precision, scale, isKey);
            param.Value = value;
            return param;
        }

        protected DecimalParam AddDecimalField(string name)
        {
            // Defaults: precision 28, scale 4, non-key, value 0.
            return this.AddDecimalField(name, 28, 4, false, 0m);
        }

        protected DecimalParam AddDecimalField(string name, int precision, int scale)
        {
            return this.AddDecimalField(name, precision, scale, false, 0m);
        }

        private TParam RegisterField<TParam, TEnum>(string name, int length, int scale, bool isKey) where TParam : ParamBase, new() where TEnum : StringEnum<TEnum>, new()
        {
            RecordField field;
            TParam param;
            // The first instance to register a name creates its RecordField from TParam and, for a
            // key, adds it to the schema's keys once; later instances reuse it. Each call still
            // creates a fresh param, mapped in this instance's fields and, when isKey, keyFields.
            // Example: two instances calling AddIntField("Id", true, 0) share one IntField but
            // hold separate IntParams.
            if (!PersistentEntity<T>.fieldRegistry.ContainsKey(name))
            {
                field = null;
                if (typeof(TParam) == typeof(DecimalParam))
                {
                    field = new DecimalField(PersistentEntity<T>.schema, name, length, scale);
                }
                if (typeof(TParam) == typeof(IntParam))
                {
                    field = new IntField(PersistentEntity<T>.schema, name);
                }
                if (typeof(TParam) == typeof(DateParam))
                {
                    field = new DateField(PersistentEntity<T>.schema, name);
                }
                if (typeof(TParam) == typeof(StringParam))
                {
                    field = new StringField(PersistentEntity<T>.schema, name, length);
                }
                // Only this branch uses TEnum; the other Add methods pass DefaultEntity.
                if (typeof(TParam) == typeof(TypedEntityParam<TEnum>))
                {
                    field = new EnumField<TEnum>(PersistentEntity<T>.schema, name, length);
                }
                PersistentEntity<T>.fieldRegistry.Add(name, field);
                if (isKey)
                {
                    Schema keySchema = PersistentEntity<T>.schema;
                    RecordField[] keys = new RecordField[1];
                    keys[0] = PersistentEntity<T>.fieldRegistry[name];
                    keySchema.AddKeyFields(keys);
                }
            }
            param = new TParam();
            fields.Add(param, PersistentEntity<T>.fieldRegistry[name]);
            if (isKey)
            {
                keyFields.Add(param, PersistentEntity<T>.fieldRegistry[name]);
            }
            return param;
        }

        internal static SqlRecordWriter CreateWriteQuery()
        {
            return SqlRecordWriter.Create(PersistentEntity<T>.tableName);
        }
    }
}
