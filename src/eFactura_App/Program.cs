/*
 * Runs a small command-line tool that keeps invoicing profiles in a local Info.sdf database and
 * sends a profile's invoice XML files to a web service. Main first ensures the database exists,
 * then dispatches on the first argument, and the catch turns every failure into a printed message
 * and exit code 1. The bad inputs that end this way include a wrong argument count, an unknown or
 * duplicate profile, and an unsupported server. The profile commands work through clsConexion.
 * Enviar reads one profile row, picks a sender from its Servidor and Modelo Facturacion values,
 * sends each file, and records the totals in Totales.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace eFactura_App
{
    static class Program
    {
        /// <summary>
        /// |DataDirectory| is the folder that CrearBaseDatos checks: the AppDomain's DataDirectory
        /// data when set, else the base directory. This is how the tests redirect the program to a
        /// temporary folder.
        /// </summary>
        const string cadenaConexion = @"Data Source=|DataDirectory|\Info.sdf";

        /// <summary>
        /// Lee un comando de los argumentos: perfil, perfiles, principal, borrar, limpiar o enviar,
        /// que es el que corre sin argumentos. Devuelve 0, o 1 despues de decir por que.
        /// </summary>
        internal static int Main(string[] args)
        {
            try
            {
                // It runs before every command, even one that fails later, so whichever command
                // runs first creates Info.sdf.
                CrearBaseDatos();
                clsConexion conexion = new clsConexion();
                // With no arguments the program sends files for the default profile. For
                // "perfiles", leaving out the name lists all profiles, and giving one (as in
                // "perfiles Uno") shows that profile.
                string comando = args.Length > 0 ? args[0] : "enviar";
                string nombre = args.Length > 1 ? args[1] : null;
                switch (comando)
                {
                    case "perfil":
                        // Twelve is the command plus eleven values, which GuardarPerfil reads by
                        // position: args[5] is SERVIDOR, args[6] is MODELO, and args[9] to
                        // args[11] are the three copy paths.
                        if (args.Length != 12)
                            throw new Exception("Uso: perfil NOMBRE NIT USUARIO REQUESTOR SERVIDOR MODELO CARPETA DESTINO RUTA_XML RUTA_PDF RUTA_HTML");
                        GuardarPerfil(conexion, args);
                        break;
                    case "perfiles":
                        if (nombre == null)
                            ListarPerfiles(conexion);
                        else
                            MostrarPerfil(conexion, Existente(conexion, nombre));
                        break;
                    case "principal":
                        // Existente runs first, so an unknown name throws before setPrincipal is
                        // called and the command exits with 1.
                        conexion.setPrincipal(Existente(conexion, nombre));
                        Console.WriteLine("Perfil predeterminado: " + nombre);
                        break;
                    case "borrar":
                        conexion.deleteUser(Existente(conexion, nombre));
                        Console.WriteLine("Perfil borrado: " + nombre);
                        break;
                    case "limpiar":
                        conexion.deleteEverything("Log");
                        Console.WriteLine("Bitacora vaciada");
                        break;
                    case "enviar":
                        // The profile is the one named in the arguments, else the default. With
                        // neither, the throw expression fires, and a named profile that is missing
                        // still fails in Existente.
                        Enviar(conexion, Existente(conexion, nombre ?? conexion.getPrincipal() ?? throw new Exception("No hay perfil predeterminado")));
                        break;
                    default:
                        throw new Exception("Comando desconocido: " + comando + ". Comandos: perfil, perfiles, principal, borrar, limpiar, enviar");
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Only the message is printed; the exit code is how callers such as the tests tell
                // success (0) from failure (1).
                Console.WriteLine("Error: " + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// It returns the name unchanged so it can be nested inside the calls above; a
        /// profileExists result of 0 means the profile is absent.
        /// </summary>
        static string Existente(clsConexion conexion, string nombre)
        {
            if (conexion.profileExists(nombre) == 0)
                throw new Exception("No existe el perfil " + nombre);
            return nombre;
        }

        /// <summary>
        /// Guarda el perfil en el orden de las columnas de Users; el primero queda como predeterminado.
        /// </summary>
        static void GuardarPerfil(clsConexion conexion, string[] args)
        {
            if (conexion.profileExists(args[1]) > 0)
                throw new Exception("Ya existe el perfil " + args[1]);
            // These arguments repeat the values that the insert below writes for the same columns:
            // Procesos 1, Auto "No", and Hora, Minuto and Segundo 0. A new name with an existing
            // profile's settings is therefore refused.
            if (conexion.checkProfile(args[2], args[3], args[4], args[5], 1, args[6], args[7], args[8], "No", 0, 0, 0) > 0)
                throw new Exception("Ya existe un perfil con esta configuracion");

            // columnas and valores are paired by index in the Select, so both must keep the same
            // eighteen entries in the same order.
            string[] columnas = { "ProfileName", "NIT", "UserName", "Requestor", "Servidor", "Procesos", "Type", "FolderPath", "DestPath", "Files", "xmlPath", "pdfPath", "htmlPath", "Auto", "Hora", "Minuto", "Segundo", "Predeterminado" };
            // Files is "No" only when all three copy paths are empty; a PDF path of "/copias"
            // alone gives "Si". Type receives MODELO, which getProfile returns as Modelo
            // Facturacion.
            object[] valores = { args[1], args[2], args[3], args[4], args[5], 1, args[6], args[7], args[8], args[9] + args[10] + args[11] == "" ? "No" : "Si", args[9], args[10], args[11], "No", 0, 0, 0, "No" };
            conexion.InsertarUser("Users", "@" + string.Join(", @", columnas),
                columnas.Select((columna, i) => new clsParametros(columna, valores[i] is int ? DbType.Int32 : DbType.String, valores[i])).ToArray());
            // Every profile is inserted with Predeterminado "No", so only the first one saved,
            // while no default exists, becomes the default here.
            if (conexion.existsPrincipal() == 0)
                conexion.setPrincipal(args[1]);
            Console.WriteLine("Perfil guardado: " + args[1]);
        }

        static void ListarPerfiles(clsConexion conexion)
        {
            string principal = conexion.getPrincipal();
            Console.WriteLine("Perfiles: " + conexion.countUsers());
            // Column 0 of each row is the profile name, and "* " marks the default profile.
            foreach (DataRow fila in conexion.getAllProfiles().Tables[0].Rows)
                Console.WriteLine((principal == (string)fila[0] ? "* " : "  ") + fila[0]);
        }

        static void MostrarPerfil(clsConexion conexion, string nombre)
        {
            // Rows[0] is safe only because callers pass the name through Existente first.
            DataTable perfil = conexion.getProfile(nombre).Tables[0];
            foreach (DataColumn columna in perfil.Columns)
                Console.WriteLine(columna.ColumnName + ": " + perfil.Rows[0][columna]);
        }

        /// <summary>
        /// Envia cada *.xml de la carpeta del perfil, en orden de nombre, con el envio que corresponde
        /// a su servidor y modelo; mueve las aceptadas al destino y guarda los totales.
        /// </summary>
        static void Enviar(clsConexion conexion, string nombre)
        {
            DataRow perfil = conexion.getProfile(nombre).Tables[0].Rows[0];
            string servidor = (string)perfil["Servidor"], modelo = (string)perfil["Modelo Facturacion"];
            // The sender returns an index into mensajes and resultados, so it must be 0 to 3; any
            // other value throws and ends the run through Main's catch.
            Func<XElement, string, string, string, string, string, string, string, string, int> enviarArchivo;
            // Only these three server and model pairs have a sender; any other pair throws before
            // a single file is read.
            if (servidor == "Pruebas" && modelo == "Custom")
                enviarArchivo = new PruebasCustom().enviarArchivo;
            else if (servidor == "Produccion" && modelo == "Custom")
                enviarArchivo = new ProduccionCustom().enviarArchivo;
            else if (servidor == "Pruebas" && modelo == "MySuite")
                enviarArchivo = new PruebasMySuite().enviarArchivo;
            else
                throw new Exception("No hay envio para el servidor " + servidor + " con el modelo " + modelo);

            string xml = (string)perfil["Ruta Archivos XML"], pdf = (string)perfil["Ruta Archivos PDF"], html = (string)perfil["Ruta Archivos HTML"];
            string destino = (string)perfil["Destino Archivos"];
            // This lists the wanted copies in the order XML, HTML, PDF, one for each non-empty
            // path. A profile with only a PDF path gives "PDF"; one with no paths gives "".
            string formatos = string.Join(" ", new[] { xml.Length > 0 ? "XML" : null, html.Length > 0 ? "HTML" : null, pdf.Length > 0 ? "PDF" : null }.Where(f => f != null));
            // Indexes 0 to 3 are result codes: 0 means no answer, 1 accepted, and 2 and 3 two
            // kinds of rejection.
            string[] mensajes = { "sin respuesta del servicio", "aceptada", "rechazada, ver la bitacora", "rechazada, ver la bitacora" };
            int[] resultados = new int[4];
            // The ordinal sort keeps the sending order independent of the current culture. A file
            // that is not well-formed XML throws in XElement.Load, which ends the loop before the
            // totals are saved.
            foreach (string archivo in Directory.GetFiles((string)perfil["Ruta Archivos"], "*.xml").OrderBy(a => a, StringComparer.Ordinal))
            {
                string nombreArchivo = Path.GetFileName(archivo);
                int resultado = enviarArchivo(XElement.Load(archivo), (string)perfil["Requestor"], (string)perfil["NIT"], (string)perfil["Usuario"], nombreArchivo, formatos, xml, pdf, html);
                resultados[resultado]++;
                Console.WriteLine(nombreArchivo + ": " + mensajes[resultado]);
                // Only accepted files move, and only when a destination is set; File.Move throws
                // if a file with that name is already there.
                if (resultado == 1 && destino.Length > 0)
                    File.Move(archivo, Path.Combine(destino, nombreArchivo));
            }

            // Example: results {1, 3, 1, 0} give 5 sent, 3 accepted, 1 rejected and 1 failed.
            int enviados = resultados.Sum(), rechazados = resultados[2] + resultados[3];
            // The totals row is written even when the folder has no XML files, in which case every
            // count is 0.
            conexion.InsertarTotales("Totales", "@Fecha, @Perfil, @Enviados, @Aceptados, @Rechazados, @Fallidos",
                new clsParametros("Fecha", DbType.DateTime, DateTime.Now),
                new clsParametros("Perfil", DbType.String, nombre),
                new clsParametros("Enviados", DbType.Int32, enviados),
                new clsParametros("Aceptados", DbType.Int32, resultados[1]),
                new clsParametros("Rechazados", DbType.Int32, rechazados),
                new clsParametros("Fallidos", DbType.Int32, resultados[0]));
            Console.WriteLine("Enviados: " + enviados + ", aceptados: " + resultados[1] + ", rechazados: " + rechazados + ", fallidos: " + resultados[0]);
        }

        /// <summary>
        /// Crea Info.sdf desde Info.sql, junto al programa, cuando la base no existe; una base que ya
        /// existe se conserva.
        /// </summary>
        internal static void CrearBaseDatos()
        {
            string carpeta = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            // Info.sql is only run when the file is created, so later schema changes never reach
            // an existing Info.sdf.
            if (File.Exists(Path.Combine(carpeta, "Info.sdf")))
                return;

            // CreateDatabase makes the file first, since the connection opened next needs it.
            new SqlCeEngine(cadenaConexion).CreateDatabase();
            SqlCeConnection conexion = new SqlCeConnection(cadenaConexion);
            conexion.Open();
            try
            {
                string esquema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Info.sql"));
                // The schema is split at every semicolon, so no statement in Info.sql may contain
                // one inside a literal or comment. The empty piece after the last semicolon is
                // skipped.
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
