// Replacement for SQL Server Compact (System.Data.SqlServerCe), whose engine is Windows-only native
// code: only the members that the program calls, handing the work on to SQLite through
// Mono.Data.Sqlite. The password of the connection string has no SQLite counterpart and is not used.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal SqliteConnection Conexion;

        public SqlCeConnection(string connectionString)
        {
            Conexion = new SqliteConnection("Data Source=" + Archivo(connectionString));
        }

        /// <summary>
        /// |DataDirectory| is the AppDomain's "DataDirectory" data when set, else the application's
        /// base folder; a backslash in the path stands for the folder separator.
        /// </summary>
        internal static string Archivo(string connectionString)
        {
            DbConnectionStringBuilder datos = new DbConnectionStringBuilder();
            datos.ConnectionString = connectionString;
            string archivo = (string)datos["Data Source"];
            if (archivo.StartsWith("|DataDirectory|"))
            {
                string carpeta = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                archivo = Path.Combine(carpeta, archivo.Substring("|DataDirectory|".Length).TrimStart('\\', '/'));
            }
            return archivo.Replace('\\', Path.DirectorySeparatorChar);
        }

        public ConnectionState State
        {
            get { return Conexion.State; }
        }

        public void Open()
        {
            Conexion.Open();
        }

        public void Close()
        {
            Conexion.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }
    }

    public class SqlCeEngine
    {
        string archivo;

        public SqlCeEngine(string connectionString)
        {
            archivo = SqlCeConnection.Archivo(connectionString);
        }

        public void CreateDatabase()
        {
            // A file that already exists raises IOException here, whereas SQL Server Compact's
            // CreateDatabase raises SqlCeException.
            if (File.Exists(archivo))
                throw new IOException("The database file already exists: " + archivo);
            SqliteConnection.CreateFile(archivo);
        }
    }

    /// <summary>
    /// Nothing here begins a transaction; the type exists for the commands' Transaction property.
    /// </summary>
    public class SqlCeTransaction
    {
    }

    public class SqlCeParameter
    {
        public string ParameterName { get; set; }
        public DbType DbType { get; set; }
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection : List<SqlCeParameter>
    {
        /// <summary>
        /// DbType keeps its default here, whereas SQL Server Compact's AddWithValue infers the type
        /// from the value.
        /// </summary>
        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter parametro = new SqlCeParameter();
            parametro.ParameterName = parameterName;
            parametro.Value = value;
            Add(parametro);
            return parametro;
        }
    }

    public class SqlCeCommand
    {
        SqlCeConnection conexion;

        /// <summary>
        /// A command built with this constructor has no connection, and this stub has no Connection
        /// property to set one, unlike SqlCeCommand.
        /// </summary>
        public SqlCeCommand()
        {
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection) : this()
        {
            CommandText = commandText;
            conexion = connection;
        }

        public string CommandText { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }
        public SqlCeTransaction Transaction { get; set; }

        SqliteCommand Comando()
        {
            SqliteCommand comando = conexion.Conexion.CreateCommand();
            comando.CommandText = CommandText;
            // SQLite binds each value by its own type, so DbType is not handed on.
            foreach (SqlCeParameter parametro in Parameters)
                comando.Parameters.Add(new SqliteParameter(parametro.ParameterName, parametro.Value ?? DBNull.Value));
            return comando;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand comando = Comando())
                return comando.ExecuteNonQuery();
        }

        /// <summary>
        /// SQLite gives integers such as COUNT(*) as Int64; SQL Server Compact gives Int32.
        /// </summary>
        public object ExecuteScalar()
        {
            using (SqliteCommand comando = Comando())
            {
                object valor = comando.ExecuteScalar();
                return valor is long ? (object)Convert.ToInt32(valor) : valor;
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Comando().ExecuteReader());
        }
    }

    public class SqlCeDataReader : DbDataReader
    {
        DbDataReader r;

        internal SqlCeDataReader(DbDataReader reader)
        {
            r = reader;
        }

        public override void Close() { r.Close(); }
        public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
        public override int Depth { get { return r.Depth; } }
        public override int FieldCount { get { return r.FieldCount; } }
        public override bool HasRows { get { return r.HasRows; } }
        public override bool IsClosed { get { return r.IsClosed; } }
        public override int RecordsAffected { get { return r.RecordsAffected; } }
        public override object this[int ordinal] { get { return r[ordinal]; } }
        public override object this[string name] { get { return r[name]; } }
        public override bool GetBoolean(int ordinal) { return r.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return r.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return r.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return r.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return r.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return r.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return r.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return r.GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return r.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return r.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return r.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return r.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return r.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return r.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return r.GetName(ordinal); }
        public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
        public override string GetString(int ordinal) { return r.GetString(ordinal); }
        public override object GetValue(int ordinal) { return r.GetValue(ordinal); }
        public override int GetValues(object[] values) { return r.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return r.IsDBNull(ordinal); }
        public override bool NextResult() { return r.NextResult(); }
        public override bool Read() { return r.Read(); }
    }
}
