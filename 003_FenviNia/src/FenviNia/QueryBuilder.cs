using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace FenviNia
{
  internal class QueryBuilder : WhereBuilder
  {
    List<string> insertColumns = new List<string>();
    List<string> insertValues = new List<string>();
    List<string> updateAssignments = new List<string>();
    List<string> updateColumns = new List<string>();
    Dictionary<string, string> parameters = new Dictionary<string, string>();

    internal QueryBuilder(string tableName) : base(tableName)
    {
    }

    internal static QueryBuilder Create(string tableName)
    {
      return new QueryBuilder(tableName);
    }

    /// <summary>
    /// Add a string value
    /// </summary>
    /// <param name="name">Field name</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(string name, string value)
    {
      this.SetColumn(name, AppHelpers.QuoteSql(value));
      return this;
    }

    internal QueryBuilder SetParameter(string name, string value)
    {
      this.SetColumn(name, string.Concat("@", name));
      this.parameters.Add(name, value);
      return this;
    }

    /// <summary>
    /// Add an integer value
    /// </summary>
    /// <param name="column">Field</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(IntColumn column, int value)
    {
      return this.Set(column.columnName, value);
    }

    /// <summary>
    /// Add a DateTime value
    /// </summary>
    /// <param name="column">Field</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(DateColumn column, DateTime value)
    {
      return this.Set(column.columnName, value);
    }

    /// <summary>
    /// Add a string value escaped
    /// </summary>
    /// <param name="column">Field</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(StringColumn column, string value)
    {
      return this.Set(column.columnName, value);
    }

    /// <summary>
    /// Add a string value as a query parameter
    /// </summary>
    /// <param name="column">Field</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(MaxStringColumn column, string value)
    {
      return SetParameter(column.columnName, value);
    }

    /// <summary>
    /// Add an enumeration value by its name
    /// </summary>
    /// <param name="column">Field</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(StringEnumField column, LookupItem value)
    {
      return this.Set(column.columnName, value.GetName());
    }

    internal QueryBuilder Merge(QueryBuilder other)
    {
      for (int index = 0; index < other.insertColumns.Count; index++)
      {
        this.PutInsertColumn(other.insertColumns[index], other.insertValues[index]);
      }

      for (int updateIndex = 0; updateIndex < other.updateColumns.Count; updateIndex++)
      {
        this.PutUpdateColumn(other.updateColumns[updateIndex], other.updateAssignments[updateIndex], true);
      }

      foreach (KeyValuePair<string, string> parameter in other.parameters)
      {
        this.parameters[parameter.Key] = parameter.Value;
      }

      return this;
    }

    internal QueryBuilder SetFromRecord(RowReader record)
    {
      object value;
      string name;

      foreach (QueryParameterBase column in record.loadedColumns)
      {
        value = column.Get(record);
        name = column.columnName;

        // Types
        if (value != DBNull.Value)
        {
          if (column.source == DataType.DateTime)
            this.Set(name, (DateTime)value);
          if (column.source == DataType.Decimal)
            this.Set(name, (decimal)value);
          if (column.source == DataType.Int32)
            this.Set(name, (int)value);

          // Unescaped strings
          if (column.startIndex == -1)
            this.SetParameter(name, (string)value);
          else if (column.source == DataType.String)
            this.Set(name, (string)value);
        }
      }

      return this;
    }

    /// <summary>
    /// Add a decimal value
    /// </summary>
    /// <param name="column">Field</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(DecimalColumn column, decimal value)
    {
      return this.Set(column.columnName, value);
    }

    /// <summary>
    /// Add an integer value
    /// </summary>
    /// <param name="name">Field name</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(string name, int value)
    {
      this.SetColumn(name, string.Concat(value));
      return this;
    }

    /// <summary>
    /// Add a decimal value
    /// </summary>
    /// <param name="name">Field name</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(string name, decimal value)
    {
      this.SetColumn(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
      return this;
    }

    /// <summary>
    /// Add a DateTime value
    /// </summary>
    /// <param name="name">Field name</param>
    /// <param name="value">Field content</param>
    internal QueryBuilder Set(string name, DateTime value)
    {
      this.Set(name, value.ToString("yyyy-MM-ddTHH:mm:ss"));
      return this;
    }

    /// <summary>
    /// Set a column's raw value for both insert and update
    /// </summary>
    internal QueryBuilder SetColumn(string name, string value)
    {
      this.PutInsertColumn(name, value);
      this.PutUpdateColumn(name, value, false);
      return this;
    }

    internal QueryBuilder PutInsertColumn(string name, string value)
    {
      int index = this.insertColumns.IndexOf(name);

      if (index >= 0)
        this.insertValues[index] = value;
      else
      {
        this.insertColumns.Add(name);
        this.insertValues.Add(value);
      }

      return this;
    }

    internal QueryBuilder PutUpdateColumn(string name, string value, bool isAssignment)
    {
      int index = this.updateColumns.IndexOf(name);

      if (index >= 0)
        this.updateAssignments[index] = isAssignment ? value : name + " = " + value;
      else
      {
        this.updateColumns.Add(name);

        if (isAssignment)
          this.updateAssignments.Add(value);
        else
          this.updateAssignments.Add(name + " = " + value);
      }

      return this;
    }

    private string BuildInsert()
    {
      return "INSERT INTO " + this.TableName + " (" + AppHelpers.JoinWith(this.insertColumns, ", ") + ") VALUES (" + AppHelpers.JoinWith(this.insertValues, ", ") + ")";
    }

    private string BuildUpdate()
    {
      return "UPDATE " + this.TableName + " SET " + AppHelpers.JoinWith(this.updateAssignments, ", ") + this.BuildWhereClause();
    }

    internal bool Save(DbConnection connection, SaveMode mode)
    {
      return this.Save(connection, mode, false);
    }

    internal bool Save(DbConnection connection, SaveMode mode, bool dryRun)
    {
      return this.Save(connection, null, mode, dryRun);
    }


    /// <summary>
    /// Runs the insert and/or update according to the save mode
    /// </summary>
    /// <param name="connection">Database connection</param>
    /// <param name="transaction">Optional transaction</param>
    /// <param name="mode">Query type</param>
    /// <param name="dryRun">Build the statements without running them</param>
    internal bool Save(DbConnection connection, DbTransaction transaction, SaveMode mode, bool dryRun)
    {
      bool done = false;

      if (dryRun && this.parameters.Count > 0)
      {
        AppHelpers.ReportMessage("", true);
        return false;
      }

      if (mode == SaveMode.InsertOnly || mode == SaveMode.InsertOrUpdate)
      {
        string insertSql = this.BuildInsert();

        if (!dryRun)
        {
          if (transaction == null)
            done = AppHelpers.TryExecuteWithParams(connection, insertSql, this.parameters);
          else
            done = AppHelpers.ExecuteCommand(connection, transaction, insertSql, false, this.parameters);
        }
      }

      if (!done)
      {
        if (mode == SaveMode.UpdateOnly || mode == SaveMode.InsertOrUpdate)
        {
          string updateSql = this.BuildUpdate();
          bool updated = true;

          if (!dryRun)
          {
            if (transaction == null)
              AppHelpers.ExecuteWithParameters(connection, updateSql, this.parameters);
            else
              updated = AppHelpers.ExecuteCommand(connection, transaction, updateSql, true, this.parameters);
          }

          done = updated;
        }
      }

      return done;
    }

  }
}
