/*
 * Sends one invoice document to the production web service and records the outcome. enviarArchivo
 * wraps the caller's XML nodes in a FactDocGT root with schema attributes and a Version element,
 * and moves unqualified elements into the gt namespace with SetDefaultNamespace. It then reads
 * TipoActivo, Serie and Folio from the document and calls RequestTransaction, retrying only when
 * the call throws. For an accepted document it writes the returned XML, HTML and PDF copies to the
 * folders given. Outcomes are written as Log rows through clsConexion.InsertarLog, and the static
 * helpers convert between text, bytes and Base64 for those copies.
 */
using System.Xml.Linq;
using System.Data.SqlTypes;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Net.Mail;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System;
using eFactura_App.WebServiceProduccion;
using TransactionTag = eFactura_App.WebServicePruebas.TransactionTag;

namespace eFactura_App {
    internal class ProduccionCustom {

        /// <summary>
        /// One service client per instance, reused across every attempt of enviarArchivo.
        /// </summary>
        FactWSFront wsProduccion = new FactWSFront();
        /// <summary>
        /// Namespace the sent document's elements are moved into; lookups such as Encabezado must
        /// use it too.
        /// </summary>
        XNamespace xnsp = "http://www.fact.com.mx/schema/gt";
        XNamespace w3nsp = "http://www.w3.org/2001/XMLSchema-instance";

        public static string ByteArray_Base64String( Byte[] b ) {
            return System.Convert.ToBase64String( b );
        }

        public static byte[] String_ByteArray( string s ) {
            return System.Text.Encoding.UTF8.GetBytes( s );
        }

        public static string String_Base64String( string s ) {
            return ByteArray_Base64String( String_ByteArray( s ) );
        }

        /// <summary>
        /// Returns the input unchanged when it is not valid Base64 or decoding fails, so saveXML
        /// and saveHTML then write the raw reply text instead of throwing.
        /// </summary>
        public static string Base64String_String( string b64 ) {
            try {
                return ByteArray_String( Base64String_ByteArray( b64 ) );
            }catch {
                return b64;
            }
        }

        public static byte[] Base64String_ByteArray( string s ) {
            return System.Convert.FromBase64String( s );
        }

        /// <summary>
        /// Decodes as UTF-8, matching String_ByteArray, so a round trip through both returns the
        /// original text.
        /// </summary>
        public static string ByteArray_String( Byte[] b ) {
            return new string( System.Text.Encoding.UTF8.GetChars( b ) );
        }

        /// <summary>
        /// Returns 0 when every attempt threw or logging a reply threw, 1 on success, 2 when the
        /// service rejected the document and 3 for the listed service-side error codes.
        /// </summary>
        public int enviarArchivo(XElement xe, string txtRequestor, string txtNIT, string txtUser, string nombreReporte, string formatos, string xmlPath, string pdfPath, string htmlPath) {

            TransactionTag transaccion = new TransactionTag();

            // LINQ to XML clones nodes that already have a parent, so xe's child nodes are copied
            // into the new root and xe itself is left unchanged; xe's own root element name is not
            // carried over.
            XElement xmlConEspacios = new XElement("FactDocGT",
               new XAttribute( XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance" ),
               new XAttribute( w3nsp + "schemaLocation", "http://www.fact.com.mx/schema/gt http://www.mysuitemex.com/fact/schema/fx_2012_gt.xsd" ),
               new XElement( xnsp + "Version", 2 ),
               xe.Nodes()
            );

            // FactDocGT and any unqualified copied elements have no namespace at this point, so
            // this moves them into xnsp; without it the Element(xnsp + ...) lookups below return
            // null.
            SetDefaultNamespace( xmlConEspacios, xnsp );
            
            // Control Flags
            int factura_ok = 0; // 0:Error 1: Todo bien 2: Factura fea 3: Error ws

            // Counts attempts that threw before the service replied. Trace: attempts 1 to 4 throw
            // and raise count to 4, the fifth throw is logged because count is 4, count becomes 5
            // and the loop ends with factura_ok still 0.
            int count = 0;
            
            // armado archivos
            string TipoActivo = ""; 
            string Serie = "";
            string Folio = "";
            string saveString = "";

            do {

                try {

                    // Reading TipoActivo, Serie and Folio before the call means a missing
                    // Encabezado or AsignacionSolicitada element throws a NullReferenceException
                    // and the request is never sent.
                    TipoActivo = xmlConEspacios.Element( xnsp + "Encabezado" ).Element( xnsp + "TipoActivo" ).Value;
                    Serie = xmlConEspacios.Element( xnsp + "AsignacionSolicitada" ).Element( xnsp + "Serie" ).Value;
                    Folio = xmlConEspacios.Element( xnsp + "AsignacionSolicitada" ).Element( xnsp + "NumeroDocumento" ).Value;
                    transaccion = this.wsProduccion.RequestTransaction(txtRequestor, "CONVERT_NATIVE_XML", "GT", txtNIT, txtRequestor, "GT." + txtNIT + "." + txtUser, xmlConEspacios.ToString(), formatos, "");

                    // Ends the loop after any reply the service gives, so a document it answered
                    // is not sent again when logging throws; only exceptions before a reply are
                    // retried.
                    count = 5;  

                    // Result true means the service accepted the document; ResponseData1, 2 and 3
                    // then carry the XML, HTML and PDF copies as Base64 text.
                    if ( transaccion.Response.Result == true ) { //Caso. Factura Ok

                        // --- guardamos los archivos
                        try {

                            // An empty path skips that format. A null path throws here and is
                            // recorded as an "Error:" save result by the catch below, as is any
                            // failed save.
                            if ( xmlPath.Length > 0 || htmlPath.Length > 0 || pdfPath.Length > 0 ) {

                                if ( xmlPath.Length > 0 ) {
                                    saveXML( xmlPath, txtNIT, TipoActivo, Serie, Folio, transaccion.ResponseData.ResponseData1 );
                                }

                                if ( htmlPath.Length > 0 ) {
                                    saveHTML( htmlPath, txtNIT, TipoActivo, Serie, Folio, transaccion.ResponseData.ResponseData2 );
                                }

                                if ( pdfPath.Length > 0 ) {
                                    savePDF( pdfPath, txtNIT, TipoActivo, Serie, Folio, transaccion.ResponseData.ResponseData3 );
                                }

                                saveString = "Todo Bien";
                            }
                            else {
                                saveString = "No se eligio guardar copias";
                            }
                        }
                        catch ( Exception save_ex ) {
                            // A failed save still counts as an accepted document: the error text
                            // goes into the CreacionArchivos column of the log and factura_ok
                            // still becomes 1.
                            saveString = "Error: " + save_ex.Message;
                        }
                        finally {
                            
                          // Logging in finally records the accepted document whether or not the
                          // copies were saved.
                          Log(nombreReporte, TipoActivo, Serie, Folio, "Factura procesada con exito", "T", transaccion.Response.Identifier.DocumentGUID, "Produccion", saveString );
                
                        }
                      
                        // -- fin guardamos los archivos
                        factura_ok = 1;

                    }
                    else {
                        
                        saveString = "N/A";
                        // Codes in the first group are logged without TipoActivo, Serie and Folio;
                        // any other code is logged with them.
                        switch ( transaccion.Response.Code ) {
                            
                            case 3001: case 3002: case 3003: case 3004: case 3005: case 3006: case 3018: case 3019: case 3020:
                            case 3087: case 3088: case 3093: case 3094: case 3113:
                                Log( nombreReporte, "N/A", "N/A", "N/A", transaccion.Response.Description + Environment.NewLine + transaccion.Response.Data, "F", "N/A", "Produccion", saveString );
                                factura_ok = 3;
                                break;

                            default:
                                Log( nombreReporte, TipoActivo, Serie, Folio, transaccion.Response.Description + Environment.NewLine + transaccion.Response.Data, "F", "N/A", "Produccion", saveString );
                                factura_ok = 2;
                                break;
                        }                       
                    }

                }
                catch ( Exception exc ) {
                    
                    // Only the fifth failure is logged, so a retry that later succeeds leaves no
                    // error row. saveString is still empty here, because it is only set after a
                    // reply, and any reply also ends the loop.
                    if (count == 4 )
                        Log( nombreReporte, "N/A", "N/A", "N/A", exc.Message, "F", "N/A", "Produccion", saveString );

                    count++;
                }

            } while ( count < 5 );

            return factura_ok;
        }

        /// <summary>
        /// Renames element and every descendant in element's default namespace into newXmlns and
        /// keeps their local names; elements in other namespaces and all attributes are left alone.
        /// Returns at once when the two namespaces are already equal.
        /// </summary>
        public void SetDefaultNamespace( XElement element, XNamespace newXmlns ) {
            var currentXmlns = element.GetDefaultNamespace();
            if ( currentXmlns == newXmlns ) return;


            foreach ( var e in element.DescendantsAndSelf().Where( e => e.Name.Namespace == currentXmlns ) )
                e.Name = newXmlns.GetName( e.Name.LocalName );
        }

        private void saveXML( string path, string NIT, string tipoActivo, string Serie, string Folio, string file ) {

            // Files are named path/NIT_TipoActivo_Serie_Folio.xml. For example, NIT 123, type
            // FACE, serie A and folio 10 under folder out give out/123_FACE_A_10.xml, and
            // CreateText replaces an existing file of that name.
            System.IO.FileInfo fi = new System.IO.FileInfo( path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".xml" );
            StreamWriter sw = fi.CreateText();
            sw.Write( Base64String_String( file ) );
            sw.Close();
            sw.Dispose();
        }

        private void savePDF( string path, string NIT, string tipoActivo, string Serie, string Folio, string file ) {

            // FileMode.Create truncates an existing PDF of the same name; the Base64 text is
            // decoded first, so text that is not Base64 leaves no file open.
            byte[] bytes = Base64String_ByteArray( file );
            FileStream stream = new FileStream( path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".pdf", FileMode.Create );
            stream.Write( bytes, 0, bytes.Length );
            stream.Close();
            stream.Dispose();

        }

        /// <summary>
        /// Same steps as saveXML, with the .html extension.
        /// </summary>
        private void saveHTML( string path, string NIT, string tipoActivo, string Serie, string Folio, string file ) {

            System.IO.FileInfo fi = new System.IO.FileInfo( path + "/" + NIT + "_" + tipoActivo + "_" + Serie + "_" + Folio + ".html" );
            StreamWriter sw = fi.CreateText();
            sw.Write( Base64String_String( file ) );
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// Writes one row to the Log table stamped with the current local time. InsertarLog inserts
        /// without a column list, so the ten placeholders must stay in the Log table's column
        /// order. In the calls shown, flag is "T" for an accepted document and "F" otherwise.
        /// </summary>
        private void Log( string Archivo, string TActivo, string Serie, string Folio, string desc, string flag, string guid, string server, string armadoArchivos ) {
            // The new instance's connection starts closed, so each log write opens and closes its
            // own connection.
            clsConexion conn = new clsConexion();
            string insertString = "@Fecha, @Archivo, @TipoActivo, @Serie, @Folio, @Descripcion, @SeEnvio, @Guid, @Servidor, @CreacionArchivos";
            clsParametros[] parametros = {   new clsParametros( "Fecha", DbType.DateTime, DateTime.Now ),
                                                     new clsParametros( "Archivo", DbType.String,  Archivo ), 
                                                     new clsParametros( "TipoActivo", DbType.String,  TActivo ), 
                                                     new clsParametros( "Serie", DbType.String,  Serie ), 
                                                     new clsParametros( "Folio", DbType.String,  Folio ),  
                                                     new clsParametros( "Descripcion", DbType.String,  desc ),
                                                     new clsParametros( "SeEnvio", DbType.String,  flag ),
                                                     new clsParametros( "Guid", DbType.String,  guid ),
                                                     new clsParametros( "Servidor", DbType.String,  server ), 
                                                     new clsParametros( "CreacionArchivos", DbType.String,  armadoArchivos )
                                       };

            conn.InsertarLog( "Log", insertString, parametros );
        }

    }
}
