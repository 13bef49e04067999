/*
 * Keeps file records in a SQLite table through Dapper and, for the FTP variants, puts the bytes on
 * an FTP server under the row's generated identifier. Saving goes through Registrar, which inserts
 * a row and returns the new identifier; the FTP save inserts a row with a null blob and then
 * uploads. Reading goes through Leer, which looks the row up and takes the bytes either from the
 * blob or from a download callback, returning them as Base64. Each database call opens its own
 * connection, while one FtpClient is shared across calls and released by Dispose.
 */
using Dapper;
using FluentFTP;
using Microsoft.Data.Sqlite;
using ServicioArchivero.Interfaces;
using ServicioArchivero.Modelos;

namespace ServicioArchivero.Servicios
{
    public class ControlArchivosServicio : IControlArchivos<Archivo>, IDisposable
    {
        /// <summary>
        /// Kept so each operation can open a fresh connection.
        /// </summary>
        private readonly string _bdConexion;
        private readonly FtpClient _clienteFTP;

        public ControlArchivosServicio(string p_BDConexion, string p_ServidorFTP, string p_UsuarioFTP, string p_PasswordFTP)
        {
            _bdConexion = p_BDConexion;
            _clienteFTP = new FtpClient(p_ServidorFTP, p_UsuarioFTP, p_PasswordFTP);
            // The table is created at construction, so later queries find it; IF NOT EXISTS lets
            // repeated construction pass, and INTEGER PRIMARY KEY lets SQLite assign Identificador
            // on insert.
            using var conexion = new SqliteConnection(_bdConexion);
            conexion.Execute("CREATE TABLE IF NOT EXISTS Archivos (Identificador INTEGER PRIMARY KEY, Plataforma INTEGER, Secuencia BLOB)");
        }

        public Resultado Guardar(Archivo p_Archivo)
        {
            // The bytes are stored in the row's Secuencia blob.
            return Registrar(p_Archivo.Plataforma, Contenido(p_Archivo));
        }

        public Resultado Obtener(long p_Identificador)
        {
            return Leer(p_Identificador, null);
        }

        public Resultado GuardarFTP(Archivo p_Archivo)
        {
            // The row is inserted first, with no blob, to obtain the identifier used as the remote
            // file name: identifier 7 uploads as "7".
            var resultado = Registrar(p_Archivo.Plataforma, null);
            _clienteFTP.Connect();
            _clienteFTP.UploadBytes(Contenido(p_Archivo), resultado.Archivo.Identificador.ToString());
            return resultado;
        }

        public Resultado ObtenerFTP(long p_Identificador)
        {
            // The download is passed as a callback, so the row lookup runs first; an unknown
            // identifier returns Exito 0 without touching FTP.
            return Leer(p_Identificador, () =>
            {
                _clienteFTP.Connect();
                // A failed download yields null, and Leer then falls back to the row's Secuencia.
                return _clienteFTP.DownloadBytes(out byte[] secuencia, p_Identificador.ToString()) ? secuencia : null;
            });
        }

        public void Dispose()
        {
            _clienteFTP.Dispose();
        }

        private static byte[] Contenido(Archivo p_Archivo)
        {
            // When both forms are given, raw bytes win; Base64 is decoded only when Secuencia is
            // null.
            return p_Archivo.Secuencia ?? Convert.FromBase64String(p_Archivo.Base64);
        }

        private Resultado Registrar(int p_Plataforma, byte[] p_Secuencia)
        {
            using var conexion = new SqliteConnection(_bdConexion);
            // RETURNING yields the generated identifier from the same statement; the property
            // names of the anonymous object match the @ parameters.
            var identificador = conexion.ExecuteScalar<long>("INSERT INTO Archivos (Plataforma, Secuencia) VALUES (@p_Plataforma, @p_Secuencia) RETURNING Identificador", new { p_Plataforma, p_Secuencia });
            return new Resultado { Exito = 1, Archivo = new Archivo { Identificador = identificador } };
        }

        private Resultado Leer(long p_Identificador, Func<byte[]> p_LeerFTP)
        {
            using var conexion = new SqliteConnection(_bdConexion);
            // Dapper maps the columns onto Archivo by name; the result is null when no row
            // matches.
            var archivo = conexion.QueryFirstOrDefault<Archivo>("SELECT Identificador, Plataforma, Secuencia FROM Archivos WHERE Identificador = @p_Identificador", new { p_Identificador });
            if (archivo == null)
            {
                return new Resultado { Exito = 0, MensajeError = "El archivo no existe." };
            }

            // Bytes {0, 1} become "AAE=".
            archivo.Base64 = Convert.ToBase64String(p_LeerFTP?.Invoke() ?? archivo.Secuencia);
            // Cleared so the response carries the content only as Base64.
            archivo.Secuencia = null;
            return new Resultado { Exito = 1, Archivo = archivo };
        }
    }
}
