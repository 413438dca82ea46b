// Stand-in for the electronic-invoicing web service (FactWSFront), an outside server that certifies
// invoices for the tax authority and can't be had here. It answers SOAP 1.1 RequestTransaction with
// the transaction CONVERT_NATIVE_XML at any path of http://localhost:PORT/, checks the document's
// type, series and number, refuses a document it already certified since it started, and returns
// the copies built from the document it received. Other operations get a SOAP fault.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ServicioFactura
{
    public class Servicio
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace ws = "http://www.fact.com.mx/schema/ws";
        static readonly XNamespace gt = "http://www.fact.com.mx/schema/gt";

        readonly HttpListener escucha = new HttpListener();
        readonly HashSet<string> certificados = new HashSet<string>();

        public Servicio(int puerto)
        {
            escucha.Prefixes.Add("http://localhost:" + puerto + "/");
        }

        static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8090;
            new Servicio(puerto).Iniciar();
            Console.WriteLine("Servicio de facturas en http://localhost:" + puerto + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Iniciar()
        {
            escucha.Start();
            escucha.BeginGetContext(Atender, null);
        }

        public void Detener()
        {
            escucha.Close();
        }

        void Atender(IAsyncResult resultado)
        {
            HttpListenerContext contexto;
            try
            {
                contexto = escucha.EndGetContext(resultado);
            }
            catch (Exception)
            {
                return; // detenido
            }
            escucha.BeginGetContext(Atender, null);

            XElement respuesta;
            try
            {
                XElement operacion = XDocument.Load(contexto.Request.InputStream).Root.Element(soap + "Body").Elements().First();
                if (operacion.Name != ws + "RequestTransaction" || (string)operacion.Element(ws + "Transaction") != "CONVERT_NATIVE_XML")
                    throw new NotSupportedException("Operacion no soportada: " + operacion.Name.LocalName + " " + (string)operacion.Element(ws + "Transaction"));
                respuesta = new XElement(ws + "RequestTransactionResponse", new XElement(ws + "RequestTransactionResult", Convertir(operacion)));
            }
            catch (Exception ex)
            {
                contexto.Response.StatusCode = 500;
                respuesta = new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
            }
            XElement sobre = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", respuesta));
            byte[] cuerpo = Encoding.UTF8.GetBytes(sobre.ToString());
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.OutputStream.Write(cuerpo, 0, cuerpo.Length);
            contexto.Response.Close();
        }

        /// <summary>
        /// CONVERT_NATIVE_XML: Data1 is the FactDocGT document, Data2 names the copies wanted.
        /// </summary>
        XElement[] Convertir(XElement operacion)
        {
            string data1 = (string)operacion.Element(ws + "Data1");
            XElement documento;
            try
            {
                documento = XElement.Parse(data1);
            }
            catch (Exception ex)
            {
                return Rechazo(3003, "El tag Data1 es incorrecto", ex.Message);
            }

            string[,] tags = { { "Encabezado", "TipoActivo" }, { "AsignacionSolicitada", "Serie" }, { "AsignacionSolicitada", "NumeroDocumento" } };
            string[] valores = new string[3];
            for (int i = 0; i < 3; i++)
            {
                XElement tag = documento.Elements(gt + tags[i, 0]).Elements(gt + tags[i, 1]).FirstOrDefault();
                if (tag == null)
                    return Rechazo(3001, "El tag " + tags[i, 1] + " no existe", null);
                if (tag.Value.Length == 0)
                    return Rechazo(3002, "El tag " + tags[i, 1] + " esta vacio", null);
                valores[i] = tag.Value;
            }

            string entidad = (string)operacion.Element(ws + "Entity");
            string linea = string.Join(" ", valores);
            lock (certificados)
            {
                if (!certificados.Add(entidad + " " + linea))
                    return Rechazo(3100, "El documento esta duplicado: " + linea, null);
            }

            string guid = Guid.NewGuid().ToString().ToUpperInvariant();
            linea += " " + guid;
            string formatos = ((string)operacion.Element(ws + "Data2") ?? "").ToUpperInvariant();
            return new[] {
                new XElement(ws + "Response",
                    new XElement(ws + "Result", true),
                    new XElement(ws + "TimeStamp", DateTime.Now),
                    new XElement(ws + "Code", 0),
                    new XElement(ws + "Description", "Documento certificado"),
                    new XElement(ws + "Identifier", new XElement(ws + "Entity", entidad), new XElement(ws + "DocumentGUID", guid))),
                new XElement(ws + "ResponseData",
                    new XElement(ws + "ResponseData1", Base64(data1)),
                    formatos.Contains("HTML") ? new XElement(ws + "ResponseData2", Base64(Html(linea))) : null,
                    formatos.Contains("PDF") ? new XElement(ws + "ResponseData3", Base64(Pdf(linea))) : null)
            };
        }

        static XElement[] Rechazo(int codigo, string descripcion, string datos)
        {
            return new[] {
                new XElement(ws + "Response",
                    new XElement(ws + "Result", false),
                    new XElement(ws + "TimeStamp", DateTime.Now),
                    new XElement(ws + "Code", codigo),
                    new XElement(ws + "Description", descripcion),
                    datos == null ? null : new XElement(ws + "Data", datos))
            };
        }

        static string Base64(string texto)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(texto));
        }

        static string Html(string linea)
        {
            return "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>Documento certificado</title></head>\n<body><p>" + WebUtility.HtmlEncode(linea) + "</p></body></html>\n";
        }

        /// <summary>
        /// A one-page PDF showing the line of text, with its cross-reference table in byte offsets.
        /// </summary>
        static string Pdf(string linea)
        {
            string texto = "BT /F1 12 Tf 72 720 Td (" + linea.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj ET";
            string[] objetos = {
                "<</Type/Catalog/Pages 2 0 R>>",
                "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 612 792]/Resources<</Font<</F1 4 0 R>>>>/Contents 5 0 R>>",
                "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>",
                "<</Length " + Encoding.UTF8.GetByteCount(texto) + ">>\nstream\n" + texto + "\nendstream"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
            for (int i = 0; i < objetos.Length; i++)
            {
                xref.Append(Encoding.UTF8.GetByteCount(pdf.ToString()).ToString("D10") + " 00000 n \n");
                pdf.Append((i + 1) + " 0 obj\n" + objetos[i] + "\nendobj\n");
            }
            int inicioXref = Encoding.UTF8.GetByteCount(pdf.ToString());
            return pdf.ToString() + xref + "trailer\n<</Size 6/Root 1 0 R>>\nstartxref\n" + inicioXref + "\n%%EOF\n";
        }
    }
}
