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
            string carpeta = Path.Combine(Path.GetTempPath(), "eFactura_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            AppDomain.CurrentDomain.SetData("DataDirectory", carpeta);
            Program.CrearBaseDatos();
            return carpeta;
        }

        public static DataTable Tabla(string sql)
        {
            SqlCeConnection conexion = new SqlCeConnection(@"Data Source=|DataDirectory|\Info.sdf");
            conexion.Open();
            try
            {
                DataTable tabla = new DataTable();
                tabla.Load(new SqlCeCommand(sql, conexion).ExecuteReader());
                return tabla;
            }
            finally
            {
                conexion.Close();
            }
        }

        public static void GuardarPerfil(string nombre, string carpeta)
        {
            new clsConexion().InsertarUser("Users",
                "@ProfileName, @NIT, @UserName, @Requestor, @Servidor, @Procesos, @Type, @FolderPath, @DestPath, @Files, @xmlPath, @pdfPath, @htmlPath, @Auto, @Hora, @Minuto, @Segundo, @Predeterminado",
                new clsParametros("ProfileName", DbType.String, nombre),
                new clsParametros("NIT", DbType.String, "1234567"),
                new clsParametros("UserName", DbType.String, "ADMIN"),
                new clsParametros("Requestor", DbType.String, "REQ"),
                new clsParametros("Servidor", DbType.String, "Pruebas"),
                new clsParametros("Procesos", DbType.Int32, 1),
                new clsParametros("Type", DbType.String, "Custom"),
                new clsParametros("FolderPath", DbType.String, carpeta),
                new clsParametros("DestPath", DbType.String, ""),
                new clsParametros("Files", DbType.String, "No"),
                new clsParametros("xmlPath", DbType.String, ""),
                new clsParametros("pdfPath", DbType.String, ""),
                new clsParametros("htmlPath", DbType.String, ""),
                new clsParametros("Auto", DbType.String, "No"),
                new clsParametros("Hora", DbType.Int32, 0),
                new clsParametros("Minuto", DbType.Int32, 0),
                new clsParametros("Segundo", DbType.Int32, 0),
                new clsParametros("Predeterminado", DbType.String, "No"));
        }
    }

    public class ConexionTests
    {
        public ConexionTests()
        {
            BaseDatos.Nueva();
        }

        [Fact]
        public void GuardaYLeePerfiles()
        {
            BaseDatos.GuardarPerfil("Uno", "/facturas/uno");
            BaseDatos.GuardarPerfil("Dos", "/facturas/dos");
            clsConexion conexion = new clsConexion();

            Assert.Equal(2, conexion.countUsers());
            DataTable nombres = conexion.getAllProfiles().Tables[0];
            Assert.Equal(new object[] { "Uno", "Dos" }, new[] { nombres.Rows[0][0], nombres.Rows[1][0] });
            Assert.Equal(1, conexion.profileExists("Dos"));
            Assert.Equal(0, conexion.profileExists("Tres"));

            DataRow perfil = conexion.getProfile("Dos").Tables[0].Rows[0];
            Assert.Equal("/facturas/dos", perfil["Ruta Archivos"]);
            Assert.Equal("Custom", perfil["Modelo Facturacion"]);
            Assert.Equal(1, perfil["Procesos Simultaneos"]);
            Assert.Equal("ADMIN", perfil["Usuario"]);
        }

        [Fact]
        public void ElPredeterminadoPasaDeUnPerfilAOtro()
        {
            BaseDatos.GuardarPerfil("Uno", "/facturas/uno");
            BaseDatos.GuardarPerfil("Dos", "/facturas/dos");
            clsConexion conexion = new clsConexion();
            Assert.Equal(0, conexion.existsPrincipal());
            Assert.Null(conexion.getPrincipal());

            conexion.setPrincipal("Uno");
            Assert.Equal("Uno", conexion.getPrincipal());
            conexion.setPrincipal("Dos");
            Assert.Equal(1, conexion.existsPrincipal());
            Assert.Equal("Dos", conexion.getPrincipal());
        }

        [Fact]
        public void CheckProfileBuscaLaMismaConfiguracion()
        {
            BaseDatos.GuardarPerfil("Uno", "/facturas/uno");
            clsConexion conexion = new clsConexion();

            Assert.Equal(1, conexion.checkProfile("1234567", "ADMIN", "REQ", "Pruebas", 1, "Custom", "/facturas/uno", "", "No", 0, 0, 0));
            Assert.Equal(0, conexion.checkProfile("1234567", "ADMIN", "REQ", "Pruebas", 1, "Custom", "/facturas/otra", "", "No", 0, 0, 0));
            Assert.Equal(0, conexion.checkProfile("1234567", "ADMIN", "REQ", "Pruebas", 2, "Custom", "/facturas/uno", "", "No", 0, 0, 0));
        }

        [Fact]
        public void BorraUnPerfilYVaciaUnaTabla()
        {
            BaseDatos.GuardarPerfil("Uno", "/facturas/uno");
            BaseDatos.GuardarPerfil("Dos", "/facturas/dos");
            clsConexion conexion = new clsConexion();

            conexion.deleteUser("Uno");
            Assert.Equal(0, conexion.profileExists("Uno"));
            Assert.Equal(1, conexion.countUsers());
            conexion.deleteEverything("Users");
            Assert.Equal(0, conexion.countUsers());
        }

        [Fact]
        public void InsertarLogGuardaLaFecha()
        {
            DateTime fecha = new DateTime(2026, 12, 14, 10, 30, 15);
            new clsConexion().InsertarLog("Log", "@Fecha, @Archivo, @TipoActivo, @Serie, @Folio, @Descripcion, @SeEnvio, @Guid, @Servidor, @CreacionArchivos",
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
        }
    }
}
