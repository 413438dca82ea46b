/*
 * Tests profile and log storage by driving Program.Main as the command line would, then checking
 * the results through clsConexion and direct SQL. Before each test, BaseDatos.Nueva points the
 * process-wide DataDirectory at a new temporary folder and builds Info.sdf there, so every test
 * starts from an empty database. Because that setting is shared by the whole AppDomain, the
 * assembly attribute stops the tests from running in parallel.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eFactura_App.Tests
{
    static class BaseDatos
    {
        /// <summary>
        /// Points the process-wide DataDirectory at a new folder and makes Info.sdf there as the
        /// program does.
        /// </summary>
        public static string Nueva()
        {
            // The "N" format gives 32 hex digits, so every call gets its own folder; nothing here
            // deletes these folders.
            string carpeta = Path.Combine(Path.GetTempPath(), "eFactura_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            // The data must be set before CrearBaseDatos so that its File.Exists check looks in
            // the new, empty folder, and the database is therefore always created.
            AppDomain.CurrentDomain.SetData("DataDirectory", carpeta);
            Program.CrearBaseDatos();
            return carpeta;
        }

        public static DataTable Tabla(string sql)
        {
            // This is the same connection string as Program's, so the query reads the database
            // file that Nueva made.
            SqlCeConnection conexion = new SqlCeConnection(@"Data Source=|DataDirectory|\Info.sdf");
            conexion.Open();
            try
            {
                DataTable tabla = new DataTable();
                // The table is filled completely before the finally closes the connection.
                tabla.Load(new SqlCeCommand(sql, conexion).ExecuteReader());
                return tabla;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// The program's perfil command: NIT 1234567, user ADMIN, requestor REQ, no destination.
        /// </summary>
        public static int Perfil(string nombre, string servidor, string modelo, string carpeta, string xml = "", string pdf = "", string html = "", string destino = "")
        {
            // The order follows the usage text: destino comes before the three copy paths. The
            // result is Main's exit code.
            return Program.Main(new[] { "perfil", nombre, "1234567", "ADMIN", "REQ", servidor, modelo, carpeta, destino, xml, pdf, html });
        }
    }

    public class ConexionTests
    {
        readonly clsConexion conexion;

        /// <summary>
        /// xUnit creates a new instance for each fact, so each test gets a fresh database.
        /// </summary>
        public ConexionTests()
        {
            BaseDatos.Nueva();
            conexion = new clsConexion();
        }

        [Fact]
        public void GuardaPerfilesSinRepetirNombreNiConfiguracion()
        {
            // Uno, the first profile saved, becomes the default.
            Assert.Equal(0, BaseDatos.Perfil("Uno", "Pruebas", "Custom", "/facturas/uno"));
            Assert.Equal("Uno", conexion.getPrincipal());
            Assert.Equal(0, BaseDatos.Perfil("Dos", "Pruebas", "Custom", "/facturas/dos"));
            Assert.Equal(1, conexion.existsPrincipal());

            // The same name with a different folder is refused, and so is a new name with Uno's
            // settings; both fail, so the count stays at 2.
            Assert.Equal(1, BaseDatos.Perfil("Uno", "Pruebas", "Custom", "/facturas/tres"));
            Assert.Equal(1, BaseDatos.Perfil("Tres", "Pruebas", "Custom", "/facturas/uno"));
            Assert.Equal(2, conexion.countUsers());
        }

        [Fact]
        public void LeeLosPerfiles()
        {
            BaseDatos.Perfil("Uno", "Pruebas", "Custom", "/facturas/uno");
            BaseDatos.Perfil("Dos", "Produccion", "Custom", "/facturas/dos", pdf: "/copias");

            DataTable nombres = conexion.getAllProfiles().Tables[0];
            Assert.Equal(new object[] { "Uno", "Dos" }, new[] { nombres.Rows[0][0], nombres.Rows[1][0] });
            Assert.Equal(1, conexion.profileExists("Dos"));
            Assert.Equal(0, conexion.profileExists("Tres"));

            DataRow perfil = conexion.getProfile("Dos").Tables[0].Rows[0];
            // "Guarda Archivos" is "Si" because a PDF path was given. Procesos 1 and Hora 0 are
            // the fixed values from GuardarPerfil, and Predeterminado is "No" because Dos was not
            // the first profile.
            Assert.Equal(new object[] { "ADMIN", "Produccion", 1, "Custom", "/facturas/dos", "Si", "/copias", 0, "No" },
                new[] { perfil["Usuario"], perfil["Servidor"], perfil["Procesos Simultaneos"], perfil["Modelo Facturacion"], perfil["Ruta Archivos"],
                    perfil["Guarda Archivos"], perfil["Ruta Archivos PDF"], perfil["Hora"], perfil["Predeterminado"] });
        }

        [Fact]
        public void EligeElPredeterminadoYBorraPerfiles()
        {
            BaseDatos.Perfil("Uno", "Pruebas", "Custom", "/facturas/uno");
            BaseDatos.Perfil("Dos", "Pruebas", "Custom", "/facturas/dos");

            Assert.Equal(0, Program.Main(new[] { "principal", "Dos" }));
            Assert.Equal("Dos", conexion.getPrincipal());
            Assert.Equal(1, conexion.existsPrincipal());
            Assert.Equal(0, Program.Main(new[] { "borrar", "Dos" }));
            Assert.Equal(0, conexion.profileExists("Dos"));
            // Deleting the default profile leaves no default at all; no other profile takes its
            // place.
            Assert.Null(conexion.getPrincipal());
            // The second delete fails in Existente, because the profile is already gone.
            Assert.Equal(1, Program.Main(new[] { "borrar", "Dos" }));
            Assert.Equal(1, Program.Main(new[] { "principal", "Tres" }));
        }

        [Fact]
        public void InsertarLogGuardaLaFechaYLimpiarVaciaLaBitacora()
        {
            // A time with whole seconds lets the round trip be checked with exact equality.
            DateTime fecha = new DateTime(2026, 12, 14, 10, 30, 15);
            conexion.InsertarLog("Log", "@Fecha, @Archivo, @TipoActivo, @Serie, @Folio, @Descripcion, @SeEnvio, @Guid, @Servidor, @CreacionArchivos",
                new clsParametros("Fecha", DbType.DateTime, fecha),
                new clsParametros("Archivo", DbType.String, "a.xml"),
                new clsParametros("TipoActivo", DbType.String, "FACE"),
                new clsParametros("Serie", DbType.String, "A"),
                new clsParametros("Folio", DbType.String, "1"),
                new clsParametros("Descripcion", DbType.String, "ok"),
                new clsParametros("SeEnvio", DbType.String, "T"),
                new clsParametros("Guid", DbType.String, "g"),
                new clsParametros("Servidor", DbType.String, "Pruebas"),
                new clsParametros("CreacionArchivos", DbType.String, "Todo Bien"));
            Assert.Equal(fecha, BaseDatos.Tabla("SELECT Fecha FROM Log").Rows[0]["Fecha"]);

            Assert.Equal(0, Program.Main(new[] { "limpiar" }));
            Assert.Equal(0, BaseDatos.Tabla("SELECT * FROM Log").Rows.Count);
        }
    }
}
