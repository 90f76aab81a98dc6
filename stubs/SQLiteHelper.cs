// Stand-in: a small working replacement for the SQLite helper classes that MY_DB uses
// (SQLiteHelper, SQLiteTable, SQLiteColumn, ColType). No package registry serves them, so only the
// members MY_DB calls are written here, on top of the real System.Data.SQLite provider.
using System.Collections.Generic;
using System.Linq;

namespace System.Data.SQLite
{
    public enum ColType { Text, DateTime, Integer, Float }

    public class SQLiteColumn
    {
        public string ColumnName;
        public ColType ColDataType;
        public bool PrimaryKey, AutoIncrement, NotNull;
        public string DefaultValue;

        public SQLiteColumn(string colName, ColType colDataType)
            : this(colName, colDataType, false, false, false, "")
        {
        }

        public SQLiteColumn(string colName, ColType colDataType, bool primaryKey, bool autoIncrement, bool notNull, string defaultValue)
        {
            ColumnName = colName;
            ColDataType = colDataType;
            PrimaryKey = primaryKey;
            AutoIncrement = autoIncrement;
            NotNull = notNull;
            DefaultValue = defaultValue;
        }
    }

    public class SQLiteTable
    {
        public string TableName;
        public List<SQLiteColumn> Columns = new List<SQLiteColumn>();

        public SQLiteTable(string name)
        {
            TableName = name;
        }
    }

    /// <summary>
    /// Runs every statement through the command it is given; values always go in as parameters.
    /// </summary>
    public class SQLiteHelper
    {
        private readonly SQLiteCommand cmd;

        public SQLiteHelper(SQLiteCommand command)
        {
            cmd = command;
        }

        public void CreateTable(SQLiteTable table)
        {
            List<string> cols = new List<string>();
            foreach (SQLiteColumn col in table.Columns)
            {
                string def = "[" + col.ColumnName + "] " + col.ColDataType.ToString().ToLower();
                if (col.PrimaryKey) def += " primary key";
                if (col.AutoIncrement) def += " autoincrement";
                if (col.NotNull) def += " not null";
                if (!string.IsNullOrEmpty(col.DefaultValue)) def += " default '" + col.DefaultValue.Replace("'", "''") + "'";
                cols.Add(def);
            }
            Execute("create table if not exists [" + table.TableName + "] (" + string.Join(", ", cols) + ")", null);
        }

        public void Insert(string tableName, Dictionary<string, object> dic)
        {
            Dictionary<string, object> values = Named(dic, "@v");
            Execute("insert into [" + tableName + "] (" + string.Join(", ", dic.Keys.Select(k => "[" + k + "]"))
                + ") values (" + string.Join(", ", values.Keys) + ")", values);
        }

        public DataTable Select(string sql)
        {
            return Select(sql, new Dictionary<string, object>());
        }

        public DataTable Select(string sql, Dictionary<string, object> parameters)
        {
            SetCommand(sql, parameters);
            DataTable dt = new DataTable();
            using (SQLiteDataReader reader = cmd.ExecuteReader())
                dt.Load(reader);
            return dt;
        }

        public void Update(string tableName, Dictionary<string, object> dicData, string colCond, object varCond)
        {
            Update(tableName, dicData, new Dictionary<string, object> { { colCond, varCond } });
        }

        public void Update(string tableName, Dictionary<string, object> dicData, Dictionary<string, object> dicCond)
        {
            Dictionary<string, object> values = Named(dicData, "@v");
            Dictionary<string, object> conds = Named(dicCond, "@c");
            string sql = "update [" + tableName + "] set "
                + string.Join(", ", dicData.Keys.Zip(values.Keys, (k, p) => "[" + k + "] = " + p));
            if (dicCond.Count > 0)
                sql += " where " + string.Join(" and ", dicCond.Keys.Zip(conds.Keys, (k, p) => "[" + k + "] = " + p));
            Execute(sql, values.Concat(conds).ToDictionary(p => p.Key, p => p.Value));
        }

        // Gives each value a parameter name of its own: @v0, @v1, ...
        private static Dictionary<string, object> Named(Dictionary<string, object> dic, string prefix)
        {
            Dictionary<string, object> named = new Dictionary<string, object>();
            foreach (object value in dic.Values)
                named[prefix + named.Count] = value;
            return named;
        }

        private void SetCommand(string sql, Dictionary<string, object> parameters)
        {
            cmd.CommandText = sql;
            cmd.Parameters.Clear();
            if (parameters != null)
                foreach (KeyValuePair<string, object> p in parameters)
                    cmd.Parameters.AddWithValue(p.Key, p.Value);
        }

        private void Execute(string sql, Dictionary<string, object> parameters)
        {
            SetCommand(sql, parameters);
            cmd.ExecuteNonQuery();
        }
    }
}
