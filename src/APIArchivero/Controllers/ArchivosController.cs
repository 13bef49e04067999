/*
 * Exposes HTTP endpoints under api/Archivos that check incoming file requests and hand them to an
 * injected IControlArchivos<Archivo> service. Saves and lookups come in two pairs: a plain one,
 * and an FTP-named one that calls GuardarFTP and ObtenerFTP with the same validation. Rejected
 * requests get a 400 with a Resultado whose Exito is 0. Accepted ones return the service's result
 * unchanged with a 200.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ServicioArchivero.Interfaces;
using ServicioArchivero.Modelos;

namespace APIArchivero.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class ArchivosController : Controller
    {
        private readonly IControlArchivos<Archivo> _svcControlArchivos;

        // Inyectamos el servicio de `ControlArchivosServicio` a través del constructor
        public ArchivosController(IControlArchivos<Archivo> svcControlArchivos)
        {
            _svcControlArchivos = svcControlArchivos;
        }

        /// <summary>
        /// With no verb or route attribute of its own, this action answers at the controller's base
        /// route.
        /// </summary>
        public IActionResult Index()
        {
            return Ok("EXCELENTE");
        }

        [HttpPost("GuardarArchivo")]
        public ActionResult<bool> GuardarArchivo([FromBody] Archivo p_Archivo)
        {
            if (p_Archivo == null)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "La solicitud viene vacia." });
            }

            // Content may arrive either as Base64 text or as Secuencia, so only a request with
            // neither is refused, for example an empty Base64 with a null Secuencia.
            if (string.IsNullOrEmpty(p_Archivo.Base64) && p_Archivo.Secuencia == null)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "La solicitud no contiene el archivo." });
            }

            // A Plataforma of 0 counts as not specified.
            if (p_Archivo.Plataforma == 0)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "Debe especificar a que plataforma pertenece." });
            }

            // The service's result is wrapped in a 200 whatever it holds, while the 400 paths
            // return a Resultado despite the bool result type.
            var result = _svcControlArchivos.Guardar(p_Archivo);
            return Ok(result);
        }

        [HttpGet("ObtenerArchivo/{p_Identificador}")]
        public ActionResult<Resultado> ObtenerArchivoPorIdentificador(long p_Identificador)
        {
            // Only 0 is refused here, so negative identifiers still reach the service.
            if (p_Identificador == 0)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "La solicitud viene vacia." });
            }

            var result = _svcControlArchivos.Obtener(p_Identificador);
            return Ok(result);
        }

        [HttpPost("GuardarArchivoFTP")]
        public ActionResult<bool> GuardarArchivoFTP([FromBody] Archivo p_Archivo)
        {
            if (p_Archivo == null)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "La solicitud viene vacia." });
            }

            if (string.IsNullOrEmpty(p_Archivo.Base64) && p_Archivo.Secuencia == null)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "La solicitud no contiene el archivo." });
            }

            if (p_Archivo.Plataforma == 0)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "Debe especificar a que plataforma pertenece." });
            }

            var result = _svcControlArchivos.GuardarFTP(p_Archivo);
            return Ok(result);
        }

        [HttpGet("ObtenerArchivoFTP/{p_Identificador}")]
        public ActionResult<Resultado> ObtenerArchivoPorIdentificadorFTP(long p_Identificador)
        {
            if (p_Identificador == 0)
            {
                return BadRequest(new Resultado { Exito = 0, MensajeError = "La solicitud viene vacia." });
            }

            var result = _svcControlArchivos.ObtenerFTP(p_Identificador);
            return Ok(result);
        }
    }
}
