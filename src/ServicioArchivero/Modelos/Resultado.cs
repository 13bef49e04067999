/*
 * Outcome of a file operation: Exito is 1 on success and 0 with MensajeError otherwise.
 */
namespace ServicioArchivero.Modelos
{
    public class Resultado
    {
        public int Exito { get; set; }
        public string MensajeError { get; set; }
        public Archivo Archivo { get; set; }
    }
}
