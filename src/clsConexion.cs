/*
 * Wraps one SQL Server Compact connection to the Info.sdf database and offers inserts, counts,
 * lookups, deletes and updates, mostly on the Users profile table. Every method builds a command
 * on the shared Conexion, opens the connection only if it is closed, runs the command, and closes
 * it in finally only when that same call opened it. A connection found already open is left open
 * for whoever opened it. Inserts on such a connection attach the shared Transaxion field to their
 * command. Any failure is rethrown as a plain Exception that carries only the original message.
 */
using System;
using System.Data.SqlTypes;
using System.Data.SqlServerCe;
using System.Data;

public class clsConexion
{
    /// <summary>
    /// Built in the constructor; ADO.NET replaces |DataDirectory| with the application's data
    /// directory, so Info.sdf is looked up there rather than in the working directory.
    /// </summary>
    string strConexion;
    /// <summary>
    /// Every method of an instance uses this one connection; separate clsConexion objects each own
    /// their own and share no open state.
    /// </summary>
    SqlCeConnection Conexion;
    /// <summary>
    /// Transaction attached to insert commands that run on a connection that was already open; the
    /// constructor does not set it, so it starts as null.
    /// </summary>
    SqlCeTransaction Transaxion;

    /// <summary>
    /// Creates the connection object without opening it; each method opens it on demand.
    /// </summary>
    public clsConexion()
    {
        strConexion = @"Data Source=|DataDirectory|\Info.sdf; password=YOUR_DB_PASSWORD";
        Conexion = new SqlCeConnection(strConexion);
    }

    /// <summary>
    /// Inserts one row into tabla. valores is pasted in as the text of the VALUES list and no
    /// column list is given, so it must supply one value or placeholder per column, in the table's
    /// column order. Each clsParametros becomes a SqlCeParameter with its DbType, Value and Name.
    /// Returns true on success; a failure throws instead, so false is never returned.
    /// </summary>
    public bool InsertarTotales(string tabla, string valores, params clsParametros[] Parametros)
    {
        bool abrioConexion = false;
        try
        {
            SqlCeCommand Comando = Conexion.CreateCommand();
            // abrioConexion records that this call opened the connection and is the one that must
            // close it in finally.
            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            // params lets callers pass no parameters at all; an explicit null array is also
            // accepted and simply skipped.
            if (Parametros != null)
            {
                SqlCeParameter Param;
                foreach (clsParametros Fila in Parametros)
                {
                    Param = new SqlCeParameter();
                    Param.DbType = Fila.Type;
                    Param.Value = Fila.Value;
                    Param.ParameterName = Fila.Name;
                    Comando.Parameters.Add(Param);
                }
            }

            // Only a command on a connection this call did not open joins Transaxion, which may
            // still be null.
            if (!abrioConexion)
                Comando.Transaction = Transaxion;

            // Example: tabla "Log" with valores "@A, @B" gives INSERT INTO Log VALUES (@A, @B).
            Comando.CommandText = "INSERT INTO " + tabla + " VALUES (" + valores + ")";
            Comando.ExecuteNonQuery();
        }
        catch (Exception p)
        {
            // The new Exception keeps only the message, so callers must catch Exception rather
            // than SqlCeException.
            throw new Exception(p.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }
        return true;
    }

    /// <summary>
    /// Same steps as InsertarTotales; ProduccionCustom.Log calls it with table "Log" and ten named
    /// placeholders.
    /// </summary>
    public bool InsertarLog(string tabla, string valores, params clsParametros[] Parametros)
    {
        bool abrioConexion = false;
        try
        {
            SqlCeCommand Comando = Conexion.CreateCommand();
            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (Parametros != null)
            {
                SqlCeParameter Param;
                foreach (clsParametros Fila in Parametros)
                {
                    Param = new SqlCeParameter();
                    Param.DbType = Fila.Type;
                    Param.Value = Fila.Value;
                    Param.ParameterName = Fila.Name;
                    Comando.Parameters.Add(Param);
                }
            }

            if (!abrioConexion)
                Comando.Transaction = Transaxion;

            Comando.CommandText = "INSERT INTO " + tabla + " VALUES (" + valores + ")";
            Comando.ExecuteNonQuery();
        }
        catch (Exception p)
        {
            throw new Exception(p.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }
        return true;
    }

    /// <summary>
    /// Same steps as InsertarTotales and InsertarLog; the three differ only in name.
    /// </summary>
    public bool InsertarUser(string tabla, string valores, params clsParametros[] Parametros)
    {
        bool abrioConexion = false;
        try
        {
            SqlCeCommand Comando = Conexion.CreateCommand();
            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (Parametros != null)
            {
                SqlCeParameter Param;
                foreach (clsParametros Fila in Parametros)
                {
                    Param = new SqlCeParameter();
                    Param.DbType = Fila.Type;
                    Param.Value = Fila.Value;
                    Param.ParameterName = Fila.Name;
                    Comando.Parameters.Add(Param);
                }
            }

            if (!abrioConexion)
                Comando.Transaction = Transaxion;

            Comando.CommandText = "INSERT INTO " + tabla + " VALUES (" + valores + ")";
            Comando.ExecuteNonQuery();
        }
        catch (Exception p)
        {
            throw new Exception(p.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }
        return true;
    }

    /// <summary>
    /// Returns how many Users rows have this ProfileName, so 0 means none. A null name is searched
    /// as an empty string.
    /// </summary>
    public int profileExists(string profileName)
    {
        string comando = "SELECT COUNT(*) FROM Users WHERE ProfileName = @profileName";
        bool abrioConexion = false;

        int result;

        try
        {
            SqlCeCommand command = new SqlCeCommand(comando, Conexion);
            command.Parameters.AddWithValue("@profileName", profileName ?? "");

            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = command.Transaction;

            // The cast relies on SQL Server Compact returning COUNT(*) as an int.
            result = (int)command.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }

        return result;
    }

    /// <summary>
    /// Counts rows whose Predeterminado is exactly the text 'Si'; setPrincipal clears every such
    /// mark before setting a new one.
    /// </summary>
    public int existsPrincipal()
    {
        string comando = "SELECT COUNT(*) FROM Users WHERE Predeterminado = 'Si'";
        bool abrioConexion = false;

        int result;

        try
        {
            SqlCeCommand command = new SqlCeCommand(comando, Conexion);

            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = command.Transaction;

            result = (int)command.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }

        return result;
    }

    /// <summary>
    /// Counts Users rows whose NIT, UserName, Requestor, Servidor, Procesos, Type, FolderPath,
    /// Auto, Hora, Minuto and Segundo all equal the arguments, so a result above 0 means a matching
    /// profile already exists. Null strings are compared as empty strings.
    /// </summary>
    public int checkProfile( string NIT ,string userName , string Requestor , string Servidor , int Procesos , string Type , string FolderPath , string DestPath , string Auto , decimal Hora , decimal Minuto , decimal segundo ){
        string comando = "SELECT COUNT(*) FROM Users WHERE NIT = @NIT AND UserName = @UserName" +
                                " AND Requestor = @Requestor AND Servidor = @Servidor" +
                                " AND Procesos = @Procesos AND Type = @Type AND FolderPath = @FolderPath" +
                                "  AND Auto = @Auto AND Hora = @Hora AND Minuto = @Minuto" +
                                " AND Segundo = @Segundo";
        bool abrioConexion = false;

        int result;

        try
        {
            SqlCeCommand command = new SqlCeCommand(comando, Conexion);
            command.Parameters.AddWithValue("@NIT", NIT ?? "");
            command.Parameters.AddWithValue("@UserName", userName ?? "");
            command.Parameters.AddWithValue("@Requestor", Requestor ?? "");
            command.Parameters.AddWithValue("@Servidor", Servidor ?? "");
            // The numeric arguments are sent as their ToString() text, so Procesos 4 goes in as
            // "4".
            command.Parameters.AddWithValue("@Procesos", Procesos.ToString());
            command.Parameters.AddWithValue("@Type", Type ?? "");
            command.Parameters.AddWithValue("@FolderPath", FolderPath ?? "");
            command.Parameters.AddWithValue("@Auto", Auto ?? "");
            command.Parameters.AddWithValue("@Hora", Hora.ToString());
            command.Parameters.AddWithValue("@Minuto", Minuto.ToString());
            command.Parameters.AddWithValue("@Segundo", segundo.ToString());

            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = command.Transaction;

            result = (int)command.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }

        return result;
    }

    /// <summary>
    /// Returns the number of rows in Users, 0 for an empty table.
    /// </summary>
    public int countUsers()
    {
        string comando = "SELECT COUNT(*) FROM Users";
        bool abrioConexion = false;

        int result;

        try
        {
            SqlCeCommand command = new SqlCeCommand(comando, Conexion);

            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = command.Transaction;

            result = (int)command.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }

        return result;
    }

    /// <summary>
    /// Returns a DataSet holding one DataTable with the profileName column of every Users row; an
    /// empty Users table gives a DataTable with no rows.
    /// </summary>
    public DataSet getAllProfiles()
    {
        string comando = "SELECT profileName FROM Users";
        bool abrioConexion = false;
        DataSet result = new DataSet();
        try
        {
            SqlCeCommand Comando = new SqlCeCommand(comando, Conexion);
            
            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = Comando.Transaction;

            SqlCeDataReader dr = Comando.ExecuteReader();

            DataTable dt= new DataTable();
            // DataTable.Load reads the reader to its end, so dr has no rows left when it is closed
            // below.
            dt.Load(dr);

            result.Tables.Add(dt);

            dr.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }
        return result;
    }

    /// <summary>
    /// Returns one DataTable for the named profile, with columns renamed through AS aliases, for
    /// example FolderPath becomes "Ruta Archivos". An unknown or null name gives a table that has
    /// the columns but no rows.
    /// </summary>
    public DataSet getProfile(string perfil)
    {
        DataSet result = new DataSet();
        string comando = "SELECT "+
                            "NIT, UserName as Usuario, Requestor, Servidor, Procesos as \"Procesos Simultaneos\", Type as \"Modelo Facturacion\", FolderPath as \"Ruta Archivos\", DestPath as \"Destino Archivos\", Files as \"Guarda Archivos\", xmlPath as \"Ruta Archivos XML\", pdfPath as \"Ruta Archivos PDF\", htmlPath as \"Ruta Archivos HTML\", Auto, Hora, Minuto, Segundo, Predeterminado "+
                            "FROM Users WHERE profileName = @perfil ";
        
        bool abrioConexion = false;
        
        try
        {
            SqlCeCommand Comando = new SqlCeCommand(comando, Conexion);
            Comando.Parameters.AddWithValue("@perfil", perfil ?? "");
            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = Comando.Transaction;

            SqlCeDataReader dr = Comando.ExecuteReader();

            DataTable dt = new DataTable();
            dt.Load(dr);

            result.Tables.Add(dt);

            dr.Close();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }

        return result;
    }

    /// <summary>
    /// Returns the ProfileName of a row marked Predeterminado = 'Si'. ExecuteScalar gives the first
    /// column of the first row, so with several marked rows one of them is returned, and with none
    /// it returns null, which the string cast passes through.
    /// </summary>
    public string getPrincipal()
    {
        string result;

        string comando = "SELECT ProfileName FROM Users WHERE Predeterminado = 'Si' ";

        bool abrioConexion = false;
        try
        {
            SqlCeCommand Comando = new SqlCeCommand(comando, Conexion);
            if (Conexion.State == ConnectionState.Closed)
            {
                abrioConexion = true;
                Conexion.Open();
            }

            if (!abrioConexion)
                Transaxion = Comando.Transaction;

            result = (string)Comando.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (abrioConexion)
                Conexion.Close();
        }
        return result;
    }

    /// <summary>
    /// Deletes every row of the named table. The name is concatenated into the SQL text because a
    /// table name cannot be a parameter, so it must be a valid table name.
    /// </summary>
    public void deleteEverything(string table)
    {
        string comando = "DELETE FROM " + table;

        bool abrioConexion = false;
        try
        {
            SqlCeCommand Comando = new SqlCeCommand( comando , Conexion );
            if ( Conexion.State == ConnectionState.Closed ) {
                abrioConexion = true;
                Conexion.Open();
            }

            if ( !abrioConexion )
                Transaxion = Comando.Transaction;

            Comando.ExecuteNonQuery();
        }
        catch ( Exception ex ) {
            throw new Exception( ex.Message );
        }
        finally {
            if ( abrioConexion )
                Conexion.Close();
        }

    }

    /// <summary>
    /// Deletes every Users row with this ProfileName; a name that matches nothing is not an error,
    /// and the command just affects zero rows.
    /// </summary>
    public void deleteUser( string profileName ) {
        string comando = "DELETE FROM Users WHERE  ProfileName = @profileName";

        bool abrioConexion = false;
        try {
            SqlCeCommand Comando = new SqlCeCommand( comando , Conexion );
            Comando.Parameters.AddWithValue( "@profileName" , profileName ?? "" );
            if ( Conexion.State == ConnectionState.Closed ) {
                abrioConexion = true;
                Conexion.Open();
            }

            if ( !abrioConexion )
                Transaxion = Comando.Transaction;

            Comando.ExecuteNonQuery();
        }
        catch ( Exception ex ) {
            throw new Exception( ex.Message );
        }
        finally {
            if ( abrioConexion )
                Conexion.Close();
        }

    }   
    
    /// <summary>
    /// Makes newPrincipal the only profile marked 'Si'. It first sets every 'Si' row to 'No', then
    /// sets rows with that ProfileName to 'Si'; the reverse order would clear the new mark as well.
    /// If the name matches no row, no profile is left marked and existsPrincipal then returns 0.
    /// </summary>
    public void setPrincipal( string newPrincipal ) {
        string comando = "UPDATE Users SET Predeterminado = 'No' WHERE  Predeterminado = 'Si'" ;
        
        string comando2 = "UPDATE Users SET Predeterminado = 'Si' WHERE  ProfileName = @newPrincipal" ;

        bool abrioConexion = false;
        try {
            SqlCeCommand Comando = new SqlCeCommand( comando , Conexion );
            SqlCeCommand Comando2 = new SqlCeCommand( comando2 , Conexion );
            Comando2.Parameters.AddWithValue( "@newPrincipal" , newPrincipal ?? "" );
            if ( Conexion.State == ConnectionState.Closed ) {
                abrioConexion = true;
                Conexion.Open();
            }

            if ( !abrioConexion ) {
                Transaxion = Comando.Transaction;
                Transaxion = Comando2.Transaction;
            }

            Comando.ExecuteNonQuery();
            Comando2.ExecuteNonQuery();
        }
        catch ( Exception ex ) {
            throw new Exception( ex.Message );
        }
        finally {
            if ( abrioConexion )
                Conexion.Close();
        }

    } 
}
