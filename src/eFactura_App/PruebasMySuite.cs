using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using System.Net.NetworkInformation;
using System.Timers;

using eFactura_App.WebServicePruebas;

namespace eFactura_App
{
    class PruebasMySuite
    {
        #region Codificacion strings

        public static String ByteArray_Base64String(byte[] b)
        {
            return Convert.ToBase64String(b);
        }

        public static byte[] String_ByteArray(String s)
        {
            // Text is always encoded and decoded as UTF-8 in both directions.
            return System.Text.UTF8Encoding.UTF8.GetBytes(s);
        }

        public static String String_Base64String(String s)
        {
            return ByteArray_Base64String(String_ByteArray(s));
        }

        /// <summary>
        /// When the input is not valid Base64 the text is returned unchanged, so a plain-text reply
        /// is still written as is.
        /// </summary>
        public static String Base64String_String(String b64)
        {
            try
            {
                return ByteArray_String(Base64String_ByteArray(b64));
            }
            catch
            {
                return b64;
            }
        }

        public static byte[] Base64String_ByteArray(String s)
        {
            return Convert.FromBase64String(s);
        }

        public static String ByteArray_String(byte[] b)
        {
            return new String(System.Text.UTF8Encoding.UTF8.GetChars(b));
        }
        #endregion

        #region Metodos MySuite GT

        FactWSFront wsPruebas = new FactWSFront();

        XNamespace xnsp = "http://www.fact.com.mx/schema/gt";

        public int enviarArchivo(XElement factura,
                                string txtRequestor, string txtNIT, string txtUser,
                                string nombreReporte,string formatos,string xmlPath ,string pdfPath, string htmlPath)
        {
            WebServicePruebas.TransactionTag transaccion = new WebServicePruebas.TransactionTag();

            String TipoActivo = "";
            String Serie="";
            String Folio="";
            String armadoArchivos="";

            int intentos = 0;
            int retorno = 0;

            do
            {
                try
                {
                    // These lookups run before the call. A missing element throws here, so the
                    // invoice is never sent and the failure is logged like one from the call.
                    TipoActivo = factura.Element(xnsp + "Encabezado").Element(xnsp + "TipoActivo").Value;
                    Serie = factura.Element(xnsp + "AsignacionSolicitada").Element(xnsp + "Serie").Value;
                    Folio = factura.Element(xnsp + "AsignacionSolicitada").Element(xnsp + "NumeroDocumento").Value;
                    // Only an exception before a reply is retried. Any reply from the service,
                    // accepted or rejected, ends the loop because the line setting intentos to 5
                    // follows it, so a failed log does not send the invoice again.
                    transaccion = wsPruebas.RequestTransaction(txtRequestor, "CONVERT_NATIVE_XML", "GT", txtNIT, txtRequestor, "GT." + txtNIT + "." + txtUser, factura.ToString(),formatos, "");
                    intentos = 5;

                    if (transaccion.Response.Result)
                    {
                        try
                        {
                            // An empty path means that copy is not wanted. If one save throws, the
                            // copies after it are not attempted.
                            if ((xmlPath.Length > 0) || (htmlPath.Length > 0) || (pdfPath.Length > 0))
                            {
                                if (xmlPath.Length > 0)
                                {
                                    saveXML(xmlPath, txtNIT, TipoActivo, Serie, Folio, transaccion.ResponseData.ResponseData1);
                                }
                                if (htmlPath.Length > 0)
                                {
                                    saveHTML(htmlPath, txtNIT, TipoActivo, Serie, Folio, transaccion.ResponseData.ResponseData2);
                                }
                                if (pdfPath.Length > 0)
                                {
                                    savePDF(pdfPath, txtNIT, TipoActivo, Serie, Folio, transaccion.ResponseData.ResponseData3);
                                }
                                armadoArchivos = "Todo Bien";
                            }
                            else
                            {
                                armadoArchivos = "No se eligio guardar copias";
                            }
                        }
                        catch (Exception ex)
                        {
                            armadoArchivos = "Error: " + ex.Message;
                        }
                        finally
                        {
                            // The success row is written even when saving a copy failed. In that
                            // case armadoArchivos holds "Error: " plus the exception message, so a
                            // failed save is still logged as a processed invoice.
                            Log(nombreReporte, TipoActivo, Serie, Folio, "Factura procesada con exito", "T",
                                transaccion.Response.Identifier.DocumentGUID, "Pruebas",armadoArchivos);
                        }
                        retorno = 1;
                    }
                    else
                    {
                        armadoArchivos = "N/A";
                        switch (transaccion.Response.Code)
                        {
                            case 3001:      //El tag X no existe
                            case 3002:      //El tag X esta vacio
                            case 3003:      //El tag X es incorrecto
                            case 3004:      //La secuencia de tratamiento es incorrecta
                            case 3005:      //La secuencia de tags es incorrecta
                            case 3006:      //El caracter X es incorrecto en tag Y
                            case 3018:      //No existe el certificado del EF en el sistema
                            case 3019:      //No existe el key del EF en el sistema
                            case 3020:      //No es valido el certificado utilizado
                            case 3087:
                            case 3088:      //El archivo no fue procesado o no existe informacion
                            case 3093:      //El comprobante no existe
                            case 3094:      //Señal de anulado para contingencia
                            case 3113:      //No existe Catalogo
                                // These codes are logged without type, series or folio.
                                Log(nombreReporte,
                                    "N/A",
                                    "N/A",
                                    "N/A",
                                    transaccion.Response.Description + Environment.NewLine + transaccion.Response.Data, "F",
                                    "N/A", "Pruebas",armadoArchivos);
                                retorno = 3;
                                break;
                            default:
                                Log(nombreReporte, TipoActivo, Serie, Folio,
                                    transaccion.Response.Description + Environment.NewLine + transaccion.Response.Data, "F",
                                    "N/A", "Pruebas",armadoArchivos);
                                retorno = 2;
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged only on the fifth exception, so earlier attempts that
                    // throw leave no log row.
                    if (intentos == 4)
                    {
                        Log(nombreReporte, "N/A", "N/A", "N/A", ex.Message, "F", "N/A", "Pruebas", "N/A");
                    }
                    intentos++;
                }
                
            } while (intentos < 5);
            // Returns 1 when the invoice is accepted, 2 for a rejection logged with its series and
            // folio, and 3 for a rejection from the listed code group, logged with "N/A". It stays
            // 0 when all five attempts threw or logging the reply threw.
            return retorno;
        }

        private void saveXML(String path,String NIT, String tipoActivo,String Serie,String Folio,String file)
        {
            // Builds path + "/" + NIT_Tipo_Serie_Folio.xml, for example "C:/out" with 123, FACT, A
            // and 45 gives "C:/out/123_FACT_A_45.xml". CreateText overwrites an existing file with
            // the same name.
            FileInfo FileXML = new FileInfo(path + "/"+NIT+"_"+tipoActivo+"_"+Serie+"_"+Folio+".xml");
            StreamWriter writer = FileXML.CreateText();
            writer.Write(Base64String_String(file));
            writer.Close();
            writer.Dispose();
            
        }

        private void savePDF(String path, String NIT, String tipoActivo, String Serie, String Folio, String file)
        {
            // FileMode.Create replaces an existing PDF with the same name. Invalid Base64 throws
            // before the file is opened and the error is reported through armadoArchivos.
            byte[] bytes = Base64String_ByteArray(file);
            FileStream Stream = new FileStream(path + "/"+NIT+"_"+tipoActivo+"_"+Serie+"_"+Folio+".pdf", FileMode.Create);
            Stream.Write(bytes, 0, bytes.Length);
            Stream.Close();
            Stream.Dispose();
        }

        private void saveHTML(String path, String NIT, String tipoActivo, String Serie, String Folio, String file)
        {
            FileInfo FileHTML = new FileInfo(path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".html");
            StreamWriter writer = FileHTML.CreateText();
            writer.Write(Base64String_String(file));
            writer.Close();
            writer.Dispose();
        }
        #endregion

        #region Log
        private void Log(String Archivo, String TActivo, String Serie, String Folio, String desc, String flag, String guid, String server,String armadoArchivos)
        {
            clsConexion logger = new clsConexion();
            // The text holds only the parameter list. InsertarLog receives it together with the
            // table name "Log" and the values below.
            string query = "@Fecha, @Archivo, @TipoActivo, @Serie, @Folio, @Descripcion, @SeEnvio, @Guid, @Servidor, @CreacionArchivos";
            clsParametros[] param = new clsParametros[]
            {
                new clsParametros("Fecha", DbType.DateTime, DateTime.Now),
                new clsParametros("Archivo", DbType.String, Archivo),
                new clsParametros("TipoActivo", DbType.String, TActivo),
                new clsParametros("Serie", DbType.String, Serie),
                new clsParametros("Folio", DbType.String, Folio),
                new clsParametros("Descripcion", DbType.String, desc),
                new clsParametros("SeEnvio", DbType.String, flag),
                new clsParametros("Guid", DbType.String, guid),
                new clsParametros("Servidor", DbType.String, server),
                new clsParametros("CreacionArchivos",DbType.String,armadoArchivos)
            };

            logger.InsertarLog("Log", query, param);
        }
        #endregion
    }
}
