/*
 * Wraps the nodes of an XML fragment in a FactDocGT envelope, moves that envelope into the schema
 * namespace, and sends its text to a SOAP service as a CONVERT_NATIVE_XML transaction. When the
 * service accepts it, the returned base64 payloads are written out as XML, HTML and PDF copies
 * named from the NIT, type, series and number. Every outcome goes through Log as one row of ten
 * parameters. SetDefaultNamespace has to run before the element reads, because those reads look
 * names up in xnsp. The static helpers convert between UTF-8 text, bytes and base64.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Data;
using eFactura_App.WebServicePruebas;

namespace eFactura_App
{
    class PruebasCustom
    {
        /// <summary>
        /// The client is created once per instance, and its constructor takes the endpoint URL from
        /// application settings.
        /// </summary>
        private FactWSFront wsPruebas = new FactWSFront();
        /// <summary>
        /// Every element lookup in enviarArchivo uses this namespace, so the envelope has to be
        /// moved into it first.
        /// </summary>
        private XNamespace xnsp = "http://www.fact.com.mx/schema/gt";
        private XNamespace w3nsp = "http://www.w3.org/2001/XMLSchema-instance";

        public static string ByteArray_Base64String(byte[] b)
        {
            return Convert.ToBase64String(b);
        }

        public static byte[] String_ByteArray(string s)
        {
            return Encoding.UTF8.GetBytes(s);
        }

        public static string String_Base64String(string s)
        {
            return ByteArray_Base64String(String_ByteArray(s));
        }

        /// <summary>
        /// If decoding fails, the input comes back unchanged, so non-base64 text passes through as
        /// is. For example, "abc" has a length that is not a multiple of four, so it throws and
        /// "abc" is returned.
        /// </summary>
        public static string Base64String_String(string b64)
        {
            try
            {
                return ByteArray_String(Base64String_ByteArray(b64));
            }
            catch (Exception)
            {
                return b64;
            }
        }

        public static byte[] Base64String_ByteArray(string s)
        {
            return Convert.FromBase64String(s);
        }

        public static string ByteArray_String(byte[] b)
        {
            return new string(Encoding.UTF8.GetChars(b));
        }

        /// <summary>
        /// An empty path string turns off that copy. A null path throws on Length inside the inner
        /// try, which records "Error: ..." instead of failing the whole send.
        /// </summary>
        public int enviarArchivo(XElement xe, string txtRequestor, string txtNIT, string txtUser, string nombreReporte, string formatos, string xmlPath, string pdfPath, string htmlPath)
        {
            #region
            TransactionTag TT = new TransactionTag();
            // Adding nodes that already have a parent clones them, so xe itself is left unchanged.
            // Only Version is created in xnsp, and FactDocGT starts with no namespace.
            XElement FactDocGT = 
                new XElement("FactDocGT",
                    new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                    new XAttribute(w3nsp + "schemaLocation", "http://www.fact.com.mx/schema/gt http://www.mysuitemex.com/fact/schema/fx_2012_gt.xsd"), 
                    new XElement(xnsp + "Version", 2),
                     xe.Nodes()
                     );
            // The envelope has no xmlns declaration, so its default namespace is none. Every
            // element without a namespace, including the copied children, is renamed into xnsp.
            // Without this, the Encabezado lookup returns null and every attempt throws.
            SetDefaultNamespace(FactDocGT, xnsp);
            // i counts failed attempts. Each exception adds one, and only the failure seen at i ==
            // 4 is logged, after which i becomes 5 and the loop ends.
            int i = 0;
            int caso = 0;
            string TipoActivo = "";
            string Serie = "";
            string Folio = "";
            string armadoArchivos = "";
            do
            {
                try
                {
                    // These reads come before the call. An envelope missing Encabezado or
                    // AsignacionSolicitada throws here, and the request is never sent.
                    TipoActivo = FactDocGT.Element(xnsp + "Encabezado").Element(xnsp + "TipoActivo").Value;
                    Serie = FactDocGT.Element(xnsp + "AsignacionSolicitada").Element(xnsp + "Serie").Value;
                    Folio = FactDocGT.Element(xnsp + "AsignacionSolicitada").Element(xnsp + "NumeroDocumento").Value;
                    // txtRequestor is passed both as the requestor and as the user. For example,
                    // NIT "1234567" and user "ADMIN" give the user name "GT.1234567.ADMIN". The
                    // envelope text goes in Data1, formatos in Data2, and Data3 is empty.
                    TT = wsPruebas.RequestTransaction(txtRequestor, "CONVERT_NATIVE_XML", "GT", txtNIT, txtRequestor, "GT." + txtNIT + "." + txtUser, FactDocGT.ToString(), formatos, "");
                    // Any answer from the service, accepted or rejected, ends the loop, so it is
                    // not sent again when logging throws. Only an exception before the answer
                    // leads to another attempt, for at most five calls.
                    i = 5;
                    if (TT.Response.Result)
                    {
                        try
                        {
                            // The copies are written in the order XML, HTML, PDF. If one of them
                            // throws, the later ones are skipped and armadoArchivos holds that
                            // exception's message.
                            if (xmlPath.Length > 0 || htmlPath.Length > 0 || pdfPath.Length > 0)
                            {
                                if (xmlPath.Length > 0)
                                {
                                    // ResponseData1 feeds the XML copy, ResponseData2 the HTML
                                    // copy and ResponseData3 the PDF copy.
                                    saveXML(xmlPath, txtNIT, TipoActivo, Serie, Folio, TT.ResponseData.ResponseData1);
                                }
                                if (htmlPath.Length > 0)
                                {
                                    saveHTML(htmlPath, txtNIT, TipoActivo, Serie, Folio, TT.ResponseData.ResponseData2);
                                }
                                if (pdfPath.Length > 0)
                                {
                                    savePDF(pdfPath, txtNIT, TipoActivo, Serie, Folio, TT.ResponseData.ResponseData3);
                                }
                                armadoArchivos = "Todo Bien";
                            }
                            else
                                armadoArchivos = "No se eligio guardar copias";
                        }
                        catch (Exception ex)
                        {
                            armadoArchivos = "Error: " + ex.Message;
                        }
                        finally
                        {
                            // This runs in finally so the success row is written even when saving
                            // a copy threw. In that case armadoArchivos carries the error text.
                            Log(nombreReporte, TipoActivo, Serie, Folio, "Factura procesada con exito", "T", TT.Response.Identifier.DocumentGUID, "Pruebas", armadoArchivos);
                        }
                        caso = 1;
                    }
                    else
                    {
                        armadoArchivos = "N/A";
                        // For the listed codes, the row records N/A for type, series and number
                        // and the method returns 3. Any other code records the values read from
                        // the envelope and returns 2.
                        switch (TT.Response.Code)
                        {
                            case 3087:
                            case 3088:
                            case 3093:
                            case 3094:
                            case 3113:                                
                            case 3005:
                            case 3006:
                            case 3001:
                            case 3002:
                            case 3003:
                            case 3004:
                            case 3018:
                            case 3019:
                            case 3020:
                                // caso is set only after Log returns, so an exception thrown here
                                // leaves it at 0. Because i is already 5, that exception is not
                                // logged.
                                Log(nombreReporte, "N/A", "N/A", "N/A", TT.Response.Description + Environment.NewLine + TT.Response.Data, "F", "N/A", "Pruebas", armadoArchivos);
                                caso = 3;
                                break;
                            default:
                                Log(nombreReporte, TipoActivo, Serie, Folio, TT.Response.Description + Environment.NewLine + TT.Response.Data, "F", "N/A", "Pruebas", armadoArchivos);
                                caso = 2;
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (i == 4)
                        Log(nombreReporte, "N/A", "N/A", "N/A", ex.Message, "F", "N/A", "Pruebas", "N/A");
                    i++;
                }
            } while (i < 5);

            // 0 means every attempt threw or logging the answer threw, 1 means accepted, 2 means
            // rejected with type, series and number logged, and 3 means rejected with those logged
            // as N/A.
            return caso;
            #endregion
        }

        #region funciones auxiliares
        /// <summary>
        /// Returns at once when the namespaces already match. Otherwise it renames the element and
        /// each descendant whose namespace equals the current default. Attributes and elements in
        /// other namespaces are left as they are.
        /// </summary>
        public void SetDefaultNamespace(XElement element, XNamespace newXmlns)
        {
            XNamespace currentXmlns = element.GetDefaultNamespace();
            if (currentXmlns == newXmlns)
                return;

            foreach (XElement xe
                in from e in element.DescendantsAndSelf()
                   where e.Name.Namespace == currentXmlns
                   select e)
            {
                xe.Name = newXmlns.GetName(xe.Name.LocalName);
            }
        }

        /// <summary>
        /// The file name is path/NIT_type_series_number.xml. For example, "C:/out", "1234567",
        /// "FACE", "A" and "15" give "C:/out/1234567_FACE_A_15.xml". CreateText overwrites an
        /// existing file and writes UTF-8.
        /// </summary>
        private void saveXML(string path, string NIT, string tipoActivo, string Serie, string Folio, string file)
        {
            // Crear el archivo para guardar el stream
            FileInfo dataFile = new FileInfo(path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".xml");
            StreamWriter sw = dataFile.CreateText();
            // This goes through Base64String_String, so a payload that is not base64 is written as
            // raw text instead of throwing.
            sw.Write(Base64String_String(file));
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// Unlike the XML and HTML copies, invalid base64 here throws a FormatException. That
        /// exception reaches the caller's inner catch, and no file is created.
        /// </summary>
        private void savePDF(string path, string NIT, string tipoActivo, string Serie, string Folio, string file)
        {
            // Convertir el Stream en Bytes antes de abrir el archivo
            byte[] bytes = Base64String_ByteArray(file);

            // Crear el archivo para guardar el stream
            FileStream fs = new FileStream(path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".pdf", FileMode.Create);

            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            fs.Dispose();
        }

        private void saveHTML(string path, string NIT, string tipoActivo, string Serie, string Folio, string file)
        {
            // Crear el archivo para guardar el stream
            FileInfo dataFile = new FileInfo(path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".html");
            StreamWriter sw = dataFile.CreateText();
            sw.Write(Base64String_String(file));
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// Any exception from the insert goes to the caller. When it is thrown from the success
        /// path's finally, caso stays 0 because caso = 1 comes after it.
        /// </summary>
        private void Log(string Archivo, string TActivo, string Serie, string Folio, string desc, string flag, string guid, string server, string armadoArchivos)
        {
            clsConexion conexion = new clsConexion();
            // The placeholders are listed in the same order as the array entries below. Adding a
            // column means changing the array size, this list and a new entry together.
            string cols = "@Fecha, @Archivo, @TipoActivo, @Serie, @Folio, @Descripcion, @SeEnvio, @Guid, @Servidor, @CreacionArchivos";
            clsParametros[] Parametros = new clsParametros[10];
            // The timestamp is local time, taken when the row is written and not when the request
            // was sent.
            Parametros[0] = new clsParametros("Fecha", DbType.DateTime, DateTime.Now);
            Parametros[1] = new clsParametros("Archivo", DbType.String, Archivo);
            Parametros[2] = new clsParametros("TipoActivo", DbType.String, TActivo);
            Parametros[3] = new clsParametros("Serie", DbType.String, Serie);
            Parametros[4] = new clsParametros("Folio", DbType.String, Folio);
            Parametros[5] = new clsParametros("Descripcion", DbType.String, desc);
            Parametros[6] = new clsParametros("SeEnvio", DbType.String, flag);
            Parametros[7] = new clsParametros("Guid", DbType.String, guid);
            Parametros[8] = new clsParametros("Servidor", DbType.String, server);
            Parametros[9] = new clsParametros("CreacionArchivos", DbType.String, armadoArchivos);
            conexion.InsertarLog("Log", cols, Parametros);

        }

        #endregion
    }
}
