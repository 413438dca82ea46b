using System;
using System.Data.SqlServerCe;
using System.IO;

namespace eFactura_App
{
    static class Program
    {
        const string cadenaConexion = @"Data Source=|DataDirectory|\Info.sdf";

        static int Main(string[] args)
        {
            CrearBaseDatos();
            return 0;
        }

        /// <summary>
        /// Crea Info.sdf desde Info.sql, junto al programa, cuando la base no existe; una base que ya
        /// existe se conserva.
        /// </summary>
        internal static void CrearBaseDatos()
        {
            string carpeta = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            if (File.Exists(Path.Combine(carpeta, "Info.sdf")))
                return;

            new SqlCeEngine(cadenaConexion).CreateDatabase();
            SqlCeConnection conexion = new SqlCeConnection(cadenaConexion);
            conexion.Open();
            try
            {
                string esquema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Info.sql"));
                foreach (string sentencia in esquema.Split(';'))
                {
                    if (sentencia.Trim().Length > 0)
                        new SqlCeCommand(sentencia, conexion).ExecuteNonQuery();
                }
            }
            finally
            {
                conexion.Close();
            }
        }
    }
}
