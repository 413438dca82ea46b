using System;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using eFactura_App.WebServicePruebas;
using ServicioFactura;
using Xunit;

namespace eFactura_App.Tests
{
    /// <summary>
    /// The service stand-in on the port of the settings' defaults, for the tests that send.
    /// </summary>
    public class ServicioEnMarcha : IDisposable
    {
        readonly Servicio servicio = new Servicio(8090);

        public ServicioEnMarcha()
        {
            // Started in the constructor so that it is listening before xUnit runs the first test
            // of the collection; Dispose stops it after the last one.
            servicio.Iniciar();
        }

        public void Dispose()
        {
            servicio.Detener();
        }
    }

    /// <summary>
    /// Binds ServicioEnMarcha to the name used by [Collection("Servicio")]. xUnit builds one
    /// instance for every class in that collection and runs those classes one after another, so no
    /// two tests touch port 8091 or the global settings at the same time.
    /// </summary>
    [CollectionDefinition("Servicio")]
    public class ColeccionServicio : ICollectionFixture<ServicioEnMarcha>
    {
    }

    [Collection("Servicio")]
    public class EnviosTests
    {
        static readonly XNamespace gt = "http://www.fact.com.mx/schema/gt";
        /// <summary>
        /// xUnit creates a new instance for each test, so BaseDatos.Nueva runs once per test. The
        /// exact Log row counts asserted below assume that each test starts with an empty Log.
        /// </summary>
        readonly string carpeta = BaseDatos.Nueva();

        /// <summary>
        /// An invoice in the custom model: unqualified children of any root. Each test uses its
        /// own series, since the stand-in refuses a document it already certified.
        /// </summary>
        internal static XElement Factura(string serie, string numero)
        {
            // Factura("PC", "1") gives Serie PC, NumeroDocumento 1 and TipoActivo FACE. With
            // requester 1234567, its copies are named 1234567_FACE_PC_1 with the matching
            // extension.
            return new XElement("Factura",
                new XElement("AsignacionSolicitada", new XElement("Serie", serie), new XElement("NumeroDocumento", numero)),
                new XElement("Encabezado", new XElement("TipoActivo", "FACE")));
        }

        string Carpeta(string nombre)
        {
            // CreateDirectory returns the existing directory when it is already there, so asking
            // twice for the same name does no harm.
            return Directory.CreateDirectory(Path.Combine(carpeta, nombre)).FullName;
        }

        const string urlPruebas = "eFactura_App_WebServicePruebas_FactWSFront";

        /// <summary>
        /// Runs a send with the named URL setting pointing at port 8091, where nothing listens unless
        /// Peticiones listens there; the sender must be created inside, since its proxy reads the
        /// setting when made.
        /// </summary>
        static int EnPuerto8091(string url, Func<int> envio)
        {
            // Settings.Default is shared by the whole process, so this override reaches any sender
            // built before Reload runs.
            Properties.Settings.Default[url] = "http://localhost:8091/FactWSFront.asmx";
            try
            {
                return envio();
            }
            finally
            {
                // Reload drops the in-memory override and rereads the saved values, so later tests
                // are back on the default URL even if the send throws.
                Properties.Settings.Default.Reload();
            }
        }

        /// <summary>
        /// Runs a send with the named URL setting pointing at a listener on port 8091 that answers
        /// each request with an empty page, and returns how many requests reached it.
        /// </summary>
        static int Peticiones(string url, Func<int> envio)
        {
            int peticiones = 0;
            HttpListener escucha = new HttpListener();
            escucha.Prefixes.Add("http://localhost:8091/");
            escucha.Start();
            // GetContext blocks on a pool thread until a request arrives; closing the response
            // without writing a body answers with an empty page.
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext contexto = escucha.GetContext();
                        peticiones++;
                        contexto.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // detenido
                }
            });
            try
            {
                // The send's own return value is thrown away; callers only want the request count.
                EnPuerto8091(url, envio);
                return peticiones;
            }
            finally
            {
                // Closing the listener makes the blocked GetContext throw, which ends the loop
                // through the catch.
                escucha.Close();
            }
        }

        static DataRow UltimoLog()
        {
            DataTable log = BaseDatos.Tabla("SELECT * FROM Log");
            // Relies on SELECT returning rows in insertion order. An empty Log makes the index -1,
            // which throws and fails the test.
            return log.Rows[log.Rows.Count - 1];
        }

        [Fact]
        public void PruebasCustomEnviaYGuardaLasCopias()
        {
            string xml = Carpeta("xml"), html = Carpeta("html"), pdf = Carpeta("pdf");

            // The folder arguments come in the order xml, pdf, html, which is not the order of the
            // "XML HTML PDF" list.
            int resultado = new PruebasCustom().enviarArchivo(Factura("PC", "1"), "REQ", "1234567", "ADMIN", "pc.xml", "XML HTML PDF", xml, pdf, html);

            Assert.Equal(1, resultado);
            DataRow log = UltimoLog();
            Assert.Equal(new object[] { "pc.xml", "FACE", "PC", "1", "T", "Pruebas", "Todo Bien" },
                new[] { log["Archivo"], log["TipoActivo"], log["Serie"], log["Folio"], log["SeEnvio"], log["Servidor"], log["CreacionArchivos"] });
            // The XML copy is not the custom document that was sent: it reads back as gt:FactDocGT
            // with Version 2. The HTML copy must also contain the Guid stored in the log row.
            XElement copia = XElement.Load(Path.Combine(xml, "1234567_FACE_PC_1.xml"));
            Assert.Equal(gt + "FactDocGT", copia.Name);
            Assert.Equal("2", copia.Element(gt + "Version").Value);
            Assert.Contains((string)log["Guid"], File.ReadAllText(Path.Combine(html, "1234567_FACE_PC_1.html")));
            Assert.StartsWith("%PDF-", File.ReadAllText(Path.Combine(pdf, "1234567_FACE_PC_1.pdf")));
        }

        [Fact]
        public void ProduccionCustomEnviaSinCopiasPorSuPropiaUrl()
        {
            int resultado = EnPuerto8091(urlPruebas, () => new ProduccionCustom().enviarArchivo(Factura("PR", "1"), "REQ", "1234567", "ADMIN", "pr.xml", "", "", "", ""));

            Assert.Equal(1, resultado);
            DataRow log = UltimoLog();
            Assert.Equal("Produccion", log["Servidor"]);
            Assert.Equal("No se eligio guardar copias", log["CreacionArchivos"]);
        }

        [Fact]
        public void PruebasMySuiteEnviaElDocumentoTalCual()
        {
            // Builds the document in its final shape: the custom invoice's children under
            // gt:FactDocGT with Version 2, then moved into the gt namespace by
            // SetDefaultNamespace.
            XElement documento = new XElement(gt + "FactDocGT", new XElement(gt + "Version", 2), Factura("MS", "1").Elements());
            new PruebasCustom().SetDefaultNamespace(documento, gt);
            string xml = Carpeta("xml");

            int resultado = new PruebasMySuite().enviarArchivo(documento, "REQ", "1234567", "ADMIN", "ms.xml", "XML", xml, "", "");

            Assert.Equal(1, resultado);
            // Comparing against documento.ToString() checks that the saved copy is exactly the
            // document that was sent, with no conversion.
            Assert.Equal(documento.ToString(), File.ReadAllText(Path.Combine(xml, "1234567_FACE_MS_1.xml")));
        }

        [Fact]
        public void LosRechazosDelGrupoListadoSeRegistranSinSerie()
        {
            // The expected codes are 3 for a rejection, 1 for an acceptance and 2 when the same
            // series and number are sent again. An empty Serie is rejected, and its row carries
            // N/A for both Serie and Folio.
            Assert.Equal(3, new PruebasCustom().enviarArchivo(Factura("", "1"), "REQ", "1234567", "ADMIN", "vacia.xml", "", "", "", ""));
            DataRow log = UltimoLog();
            Assert.Equal(new object[] { "N/A", "N/A", "F" }, new[] { log["Serie"], log["Folio"], log["SeEnvio"] });
            Assert.StartsWith("El tag Serie esta vacio", (string)log["Descripcion"]);

            Assert.Equal(1, new PruebasCustom().enviarArchivo(Factura("DU", "1"), "REQ", "1234567", "ADMIN", "du.xml", "", "", "", ""));
            Assert.Equal(2, new PruebasCustom().enviarArchivo(Factura("DU", "1"), "REQ", "1234567", "ADMIN", "du.xml", "", "", "", ""));
            log = UltimoLog();
            Assert.Equal(new object[] { "FACE", "DU", "1", "F" }, new[] { log["TipoActivo"], log["Serie"], log["Folio"], log["SeEnvio"] });
        }

        [Fact]
        public void SinServicioIntentaCincoVecesYRegistraUnaFila()
        {
            // With nothing on 8091 the send fails with 0. However many attempts it makes, Log must
            // end up with exactly one row, and that row needs a non-empty description.
            Assert.Equal(0, EnPuerto8091(urlPruebas, () => new PruebasCustom().enviarArchivo(Factura("SS", "1"), "REQ", "1234567", "ADMIN", "ss.xml", "", "", "", "")));
            DataTable log = BaseDatos.Tabla("SELECT * FROM Log");
            Assert.Equal(1, log.Rows.Count);
            Assert.Equal("N/A", log.Rows[0]["Serie"]);
            Assert.NotEqual("", log.Rows[0]["Descripcion"]);
        }

        [Fact]
        public void UnaFacturaSinEncabezadoNoSeEnvia()
        {
            XElement factura = new XElement("Factura", new XElement("AsignacionSolicitada", new XElement("Serie", "SE"), new XElement("NumeroDocumento", "1")));

            // Every sender must return 0 without a single request reaching the counting listener,
            // which shows the missing Encabezado is caught before anything is sent.
            Assert.Equal(0, Peticiones(urlPruebas, () => new PruebasCustom().enviarArchivo(factura, "REQ", "1234567", "ADMIN", "se.xml", "", "", "", "")));
            Assert.Equal(0, Peticiones("eFactura_App_WebServiceProduccion_FactWSFront", () => new ProduccionCustom().enviarArchivo(factura, "REQ", "1234567", "ADMIN", "se.xml", "", "", "", "")));
            // MySuite expects a namespaced document, so the same invoice is moved into gt first;
            // it still has no Encabezado.
            new PruebasCustom().SetDefaultNamespace(factura, gt);
            Assert.Equal(0, Peticiones(urlPruebas, () => new PruebasMySuite().enviarArchivo(factura, "REQ", "1234567", "ADMIN", "se.xml", "", "", "", "")));
            Assert.Equal("N/A", UltimoLog()["Serie"]);
        }

        [Fact]
        public void UnaFacturaAceptadaNoSeReenviaSiFallaElLog()
        {
            // BaseDatos.Tabla runs any SQL. This SQLite trigger aborts every insert of a
            // successful row (SeEnvio = 'T'), so only the logging of accepted sends fails.
            BaseDatos.Tabla("CREATE TRIGGER SinExitos BEFORE INSERT ON Log WHEN NEW.SeEnvio = 'T' BEGIN SELECT RAISE(ABORT, 'disco lleno'); END");
            XElement documento = new XElement(gt + "FactDocGT", new XElement(gt + "Version", 2), Factura("LM", "1").Elements());
            new PruebasCustom().SetDefaultNamespace(documento, gt);

            // Each sender uses its own series, so none counts as a duplicate. All three must
            // return 0 and leave Log empty when the accepted row cannot be written.
            Assert.Equal(0, new PruebasCustom().enviarArchivo(Factura("LC", "1"), "REQ", "1234567", "ADMIN", "lc.xml", "", "", "", ""));
            Assert.Equal(0, new ProduccionCustom().enviarArchivo(Factura("LP", "1"), "REQ", "1234567", "ADMIN", "lp.xml", "", "", "", ""));
            Assert.Equal(0, new PruebasMySuite().enviarArchivo(documento, "REQ", "1234567", "ADMIN", "lm.xml", "", "", "", ""));
            Assert.Equal(0, BaseDatos.Tabla("SELECT * FROM Log").Rows.Count);
        }

        [Fact]
        public void UnaCopiaQueNoVieneSeRegistraComoError()
        {
            // Asks for an XML copy but passes an empty XML folder, with the pdf folder in the next
            // slot. The send still returns 1, and only CreacionArchivos records the error.
            int resultado = new PruebasCustom().enviarArchivo(Factura("CF", "1"), "REQ", "1234567", "ADMIN", "cf.xml", "XML", "", Carpeta("pdf"), "");

            Assert.Equal(1, resultado);
            Assert.StartsWith("Error: ", (string)UltimoLog()["CreacionArchivos"]);
        }

        [Fact]
        public void RequestTransactionAsyncAvisaAlTerminar()
        {
            TransactionTag respuesta = null;
            ManualResetEvent terminado = new ManualResetEvent(false);
            FactWSFront servicio = new FactWSFront();
            servicio.RequestTransactionCompleted += (sender, e) => { respuesta = e.Result; terminado.Set(); };

            // Calls the proxy directly with a payload that is not XML; the Completed handler above
            // stores the reply and signals the event.
            servicio.RequestTransactionAsync("REQ", "CONVERT_NATIVE_XML", "GT", "1234567", "REQ", "GT.1234567.ADMIN", "no es xml", "", "");

            // If the event never fires, the 30-second wait fails the test before respuesta is
            // read, so a null result is never dereferenced.
            Assert.True(terminado.WaitOne(30000));
            Assert.False(respuesta.Response.Result);
            Assert.Equal(3003, respuesta.Response.Code);
        }
    }
}
