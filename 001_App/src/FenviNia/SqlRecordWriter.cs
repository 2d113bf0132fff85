/*
 * Collects column values for one table and turns them into an INSERT or an UPDATE statement, which
 * is then either run at once or queued as text in PendingSqlCache. Every value set through
 * SetField goes into two places: parallel column and value lists for the INSERT, and ready "column
 * = value" items for the UPDATE. The conditions from the base class form the UPDATE's WHERE.
 * Values that could break the SQL text are sent as @ parameters instead, kept in paramValues and
 * handed to the executor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace FenviNia
{
    class SqlRecordWriter : SqlQueryBase
    {
        /// <summary>
        /// CAMPOS_KEY and VALORES_KEY are parallel: the value at an index belongs to the column at
        /// the same index.
        /// </summary>
        private List<string> CAMPOS_KEY = new List<string>();
        private List<string> VALORES_KEY = new List<string>();
        private List<string> CAMPOS_SET = new List<string>();
        /// <summary>
        /// VALORS_SET holds complete "column = value" items, parallel to the column names in
        /// CAMPOS_SET.
        /// </summary>
        private List<string> VALORS_SET = new List<string>();
        private Dictionary<string, string> paramValues = new Dictionary<string, string>();


        /// <summary>
        /// Queued statements carry only their text, so they cannot keep parameter values.
        /// </summary>
        void saveQSetQueue(string _ee, bool _resp)
        {
            PendingSqlCache.Enqueue(_ee, _resp);
        }
        // Los métodos que comienzan con los datos de donde sale la información, 
        //     provienen del modelo.
        internal SqlRecordWriter(string _statementFor)
                : base(_statementFor)
        {
        }

        internal static SqlRecordWriter Create(string _statementFor)
        {
            return new SqlRecordWriter(_statementFor);
        }

        /// <summary>
        /// Quotes the string, then writes it to both the INSERT and the UPDATE lists.
        /// </summary>
        internal SqlRecordWriter SetValue(string _key, string _value)
        {
            SetField(_key, AppHelpers.SqlQuote(_value));
            return this;
        }

        internal SqlRecordWriter SetField(string _key, string _value)
        {
            this.SetInsertValue(_key, _value);
            this.SetUpdateValue(_key, _value, false);
            return this;
        }

        /// <summary>
        /// Setting a column a second time replaces its value in place, keeping the column order
        /// from the first call.
        /// </summary>
        internal SqlRecordWriter SetInsertValue(string _key, string _value)
        {
            int pos = this.CAMPOS_KEY.IndexOf(_key);
            if (pos >= 0)
            {
                this.VALORES_KEY[pos] = _value;
            }
            else
            {
                this.CAMPOS_KEY.Add(_key);
                this.VALORES_KEY.Add(_value);
            }
            return this;
        }

        /// <summary>
        /// alreadySetted means _value is already a complete "column = value" item, as CopyFrom
        /// passes it; otherwise the item is built here.
        /// </summary>
        internal SqlRecordWriter SetUpdateValue(string _key, string _value, bool alreadySetted)
        {
            int pos = this.CAMPOS_SET.IndexOf(_key);
            if (pos >= 0)
            {
                this.VALORS_SET[pos] = alreadySetted ? _value : _key + " = " + _value;
            }
            else
            {
                this.CAMPOS_SET.Add(_key);
                if (alreadySetted)
                    this.VALORS_SET.Add(_value);
                else
                    this.VALORS_SET.Add(_key + " = " + _value);

            }
            return this;
        }

        internal SqlRecordWriter SetValue(DateField _key, DateTime _value)
        {
            return this.SetValue(_key.FieldName, _value);
        }
        internal SqlRecordWriter SetValue(StringField _key, string _value)
        {
            return this.SetValue(_key.FieldName, _value);
        }
        // Lo usamos para pasar parametros que puedan romper los campos, por ej. Notas
        internal SqlRecordWriter SetParameter(ParameterField _key, string _value)
        {
            return this.SetParameter(_key.FieldName, _value);
        }

        internal SqlRecordWriter SetValue(EnumBinding _key, RegistryEntry _value)
        {
            return this.SetValue(_key.FieldName, _value.GetName());
        }

        internal SqlRecordWriter SetValue(IntField _key, int _value)
        {
            return this.SetValue(_key.FieldName, _value);
        }

        internal SqlRecordWriter SetValue(DecimalField _key, decimal _value)
        {
            return this.SetValue(_key.FieldName, _value);
        }

        /// <summary>
        /// DBNull fields are skipped, which leaves those columns out of both statements. Fields
        /// with Position -1 go through SetParameter and must hold strings.
        /// </summary>
        internal SqlRecordWriter SetFromRecord(DataRecord _data)
        {
            foreach (RecordField field in _data.fields)
            {
                object value = field.GetValue(_data);
                string fieldName = field.FieldName;
                if (value != DBNull.Value)
                {
                    if (field.FieldType == Priority.DT_DATETIME)
                        SetValue(fieldName, (DateTime)value);
                    if (field.FieldType == Priority.DT_DECIMAL)
                        SetValue(fieldName, (decimal)value);
                    if (field.FieldType == Priority.DT_INT)
                        SetValue(fieldName, (int)value);
                    if (field.Position == -1)
                        SetParameter(fieldName, (string)value);
                    else if (field.FieldType == Priority.DT_STRING)
                        SetValue(fieldName, (string)value);
                }
            }
            return this;
        }

        internal SqlRecordWriter SetValue(string _key, int _value)
        {
            this.SetField(_key, _value.ToString());
            return this;
        }

        internal SqlRecordWriter SetValue(string _key, decimal _value)
        {
            this.SetField(_key, _value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }

        /// <summary>
        /// Written as text in yyyy-MM-ddTHH:mm:ss form and quoted like any other string.
        /// </summary>
        internal SqlRecordWriter SetValue(string _key, DateTime _value)
        {
            this.SetValue(_key, _value.ToString("yyyy-MM-ddTHH:mm:ss"));
            return this;
        }
        internal SqlRecordWriter SetParameter(string _key, string _value)
        {
            this.SetField(_key, "@" + _key);
            paramValues.Add(_key, _value);
            return this;
        }

        /// <summary>
        /// Copies values and parameters, but not the table name or the WHERE conditions. Update
        /// items are already complete, hence alreadySetted true. Parameters are copied through the
        /// indexer, so a repeated name overwrites instead of throwing.
        /// </summary>
        internal SqlRecordWriter CopyFrom(SqlRecordWriter _basE)
        {
            for (int i = 0; i < _basE.CAMPOS_KEY.Count; i++)
            {
                this.SetInsertValue(_basE.CAMPOS_KEY[i], _basE.VALORES_KEY[i]);
            }
            for (int i = 0; i < _basE.CAMPOS_SET.Count; i++)
            {
                this.SetUpdateValue(_basE.CAMPOS_SET[i], _basE.VALORS_SET[i], true);
            }
            foreach (KeyValuePair<string, string> _param in _basE.paramValues)
            {
                this.paramValues[_param.Key] = _param.Value;
            }

            return this;
        }

        private String getINSERT()
        {
            return "INSERT INTO " + TableName + " (" + AppHelpers.JoinStrings(CAMPOS_KEY, ", ") + ") VALUES (" + AppHelpers.JoinStrings(VALORES_KEY, ", ") + ")";
        }

        private String getUPDATE()
        {
            return "UPDATE " + TableName + " SET " + AppHelpers.JoinStrings(VALORS_SET, ", ") + this.BuildWhereClause();
        }

        internal bool Save(DbConnection connection, AccessMode operation)
        {
            return Save(connection, operation, false);
        }

        internal bool Save(DbConnection connection, AccessMode operation, bool neverError)
        {
            return this.Save(connection, null, operation, neverError);
        }

        /// <summary>
        /// UPSERT tries the INSERT and falls back to the UPDATE only when the insert did not
        /// succeed. With neverError the text is queued instead of run, and an UPSERT then queues
        /// both statements because the insert result stays false.
        /// </summary>
        internal bool Save(DbConnection connection, DbTransaction transaction, AccessMode operation, bool neverError)
        {
            bool result = false;
            #region PARA WAIT

            // Queued text cannot carry parameter values, so queuing a writer that holds parameters
            // is refused with a message and false.
            if (neverError && paramValues.Count > 0 )
            {
                AppHelpers.ReportMessage("", true);
                return false;
            }
            #endregion

            #region INSERT CASE
            if (operation == AccessMode.INSERT || operation == AccessMode.UPSERT)
            {
                string insertString = getINSERT();
                if (!neverError)
                {
                    // Without a transaction the insert uses TryExecuteCommand; with one, it uses
                    // ExecuteCommandWithRetry with the flag set to false.
                    if (transaction == null)
                    {
                        result = AppHelpers.TryExecuteCommand(connection, insertString, paramValues);
                    }
                    else
                    {
                        result = AppHelpers.ExecuteCommandWithRetry(connection, transaction, insertString, false, paramValues);
                    }
                }
                else
                    saveQSetQueue(insertString, true);
            }
            #endregion

            #region UPDATE CASE
            if (!result && (operation == AccessMode.UPDATE || operation == AccessMode.UPSERT))
            {
                string updateString = getUPDATE();
                // Only the transactional path can turn updated to false. A queued update, or one
                // run without a transaction, therefore makes Save return true.
                bool updated = true;
                if (!neverError)
                {
                    if (transaction == null)
                    {
                        AppHelpers.ExecuteCommand(connection, updateString, paramValues);
                    }
                    else
                    {
                        updated = AppHelpers.ExecuteCommandWithRetry(connection, transaction, updateString, true, paramValues);
                    }
                }
                else
                    saveQSetQueue(updateString, true);
                result = updated;
                #endregion
            }


            // An INSERT-only call that was queued returns false even though its text was stored.
            return result;
        }


    }
}
