/*
 * File record that carries content in either of two forms, Base64 text or raw bytes, plus its
 * identifier and platform.
 */
namespace ServicioArchivero.Modelos
{
    public class Archivo
    {
        public long Identificador { get; set; }
        public int Plataforma { get; set; }
        public string Base64 { get; set; }
        public byte[] Secuencia { get; set; }
    }
}
