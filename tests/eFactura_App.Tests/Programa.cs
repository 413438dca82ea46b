using System.Data;
using System.IO;
using Xunit;

namespace eFactura_App.Tests
{
    [Collection("Servicio")]
    public class ProgramaTests
    {
        /// <summary>
        /// A new instance per test gives each test its own folder from BaseDatos.Nueva.
        /// </summary>
        readonly string carpeta = BaseDatos.Nueva();

        string Carpeta(string nombre)
        {
            return Directory.CreateDirectory(Path.Combine(carpeta, nombre)).FullName;
        }

        [Fact]
        public void EnviarMandaLaCarpetaDelPerfil()
        {
            string facturas = Carpeta("facturas"), destino = Carpeta("destino"), xml = Carpeta("xml"), pdf = Carpeta("pdf");
            EnviosTests.Factura("EN", "1").Save(Path.Combine(facturas, "a.xml"));
            EnviosTests.Factura("", "2").Save(Path.Combine(facturas, "b.xml"));
            // The asserts below show which folders the profile uses: facturas as the source, xml
            // and pdf for copies, and destino for sent files.
            BaseDatos.Perfil("Carpeta", "Pruebas", "Custom", facturas, xml, pdf, "", destino);

            Assert.Equal(0, Program.Main(new string[0]));

            Assert.True(File.Exists(Path.Combine(destino, "a.xml")));
            Assert.True(File.Exists(Path.Combine(facturas, "b.xml")));
            Assert.True(File.Exists(Path.Combine(xml, "1234567_FACE_EN_1.xml")));
            Assert.True(File.Exists(Path.Combine(pdf, "1234567_FACE_EN_1.pdf")));
            DataTable log = BaseDatos.Tabla("SELECT Archivo, SeEnvio, CreacionArchivos FROM Log ORDER BY Archivo");
            Assert.Equal(new object[] { "a.xml", "T", "Todo Bien", "b.xml", "F", "N/A" },
                new[] { log.Rows[0][0], log.Rows[0][1], log.Rows[0][2], log.Rows[1][0], log.Rows[1][1], log.Rows[1][2] });
            // Expected totals: 2 sent, 1 accepted (a.xml), 1 rejected (b.xml, empty Serie) and 0
            // failed.
            DataRow totales = BaseDatos.Tabla("SELECT * FROM Totales").Rows[0];
            Assert.Equal(new object[] { "Carpeta", 2, 1, 1, 0 },
                new[] { totales["Perfil"], totales["Enviados"], totales["Aceptados"], totales["Rechazados"], totales["Fallidos"] });
        }

        [Fact]
        public void EnviarRechazaLoQueNoPuedeEnviar()
        {
            // "enviar" with no profile name returns 1.
            Assert.Equal(1, Program.Main(new[] { "enviar" }));

            string facturas = Carpeta("facturas");
            EnviosTests.Factura("NO", "1").Save(Path.Combine(facturas, "a.xml"));
            BaseDatos.Perfil("MySuite", "Produccion", "MySuite", facturas);
            Assert.Equal(1, Program.Main(new[] { "enviar", "MySuite" }));
            Assert.Equal(0, BaseDatos.Tabla("SELECT * FROM Log").Rows.Count);
            Assert.Equal(0, BaseDatos.Tabla("SELECT * FROM Totales").Rows.Count);
        }
    }
}
