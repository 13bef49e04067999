/*
 * Integration tests that host the web app in memory and exercise the api/Archivos endpoints over
 * HTTP.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using ServicioArchivero.Modelos;
using Xunit;

/// <summary>
/// The factory is shared by all tests in the class, so they run against one hosted app.
/// </summary>
public class ArchivosTests(WebApplicationFactory<Program> p_Fabrica) : IClassFixture<WebApplicationFactory<Program>>
{
    private readonly HttpClient _cliente = p_Fabrica.CreateClient();

    [Fact]
    public async Task IndexResponde()
    {
        Assert.Equal("EXCELENTE", await _cliente.GetStringAsync("api/Archivos"));
    }

    [Theory]
    [InlineData("GuardarArchivo", "ObtenerArchivo")]
    [InlineData("GuardarArchivoFTP", "ObtenerArchivoFTP")]
    public async Task GuardaYObtiene(string p_Guardar, string p_Obtener)
    {
        // The two payloads cover both input forms: Base64 text and raw bytes.
        foreach (var enviado in new[] { new Archivo { Plataforma = 2, Base64 = "SG9sYQ==" }, new Archivo { Plataforma = 3, Secuencia = [0, 1] } })
        {
            var guardado = await (await _cliente.PostAsJsonAsync("api/Archivos/" + p_Guardar, enviado)).Content.ReadFromJsonAsync<Resultado>();
            var leido = await _cliente.GetFromJsonAsync<Resultado>($"api/Archivos/{p_Obtener}/{guardado.Archivo.Identificador}");
            // The expected content is the sent Base64, or "AAE=" for bytes {0, 1}; the tuple
            // checks the platform and the content together.
            Assert.Equal((enviado.Plataforma, enviado.Base64 ?? "AAE="), (leido.Archivo.Plataforma, leido.Archivo.Base64));
        }

        // An identifier of long.MaxValue is assumed not to exist, so the lookup must report Exito
        // 0.
        Assert.Equal(0, (await _cliente.GetFromJsonAsync<Resultado>($"api/Archivos/{p_Obtener}/{long.MaxValue}")).Exito);
    }

    [Fact]
    public async Task RechazaSolicitudesIncompletas()
    {
        // A 400 is expected when the content is missing, when Plataforma is missing, and when the
        // identifier is 0.
        Assert.Equal(HttpStatusCode.BadRequest, (await _cliente.PostAsJsonAsync("api/Archivos/GuardarArchivo", new Archivo { Plataforma = 2 })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await _cliente.PostAsJsonAsync("api/Archivos/GuardarArchivoFTP", new Archivo { Base64 = "SG9sYQ==" })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await _cliente.GetAsync("api/Archivos/ObtenerArchivo/0")).StatusCode);
    }
}
