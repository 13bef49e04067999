/*
 * Declares saving a file and reading it back by numeric identifier, each with a plain and an FTP
 * variant.
 */
using ServicioArchivero.Modelos;

namespace ServicioArchivero.Interfaces
{
    public interface IControlArchivos<T>
    {
        Resultado Guardar(T p_Archivo);
        Resultado Obtener(long p_Identificador);
        Resultado GuardarFTP(T p_Archivo);
        Resultado ObtenerFTP(long p_Identificador);
    }
}
