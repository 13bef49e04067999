/*
 * Builds the web host, registers MVC controllers and the file service, then runs HTTPS
 * redirection, authorization and controller routing.
 */
using APIArchivero.Controllers;
using ServicioArchivero.Interfaces;
using ServicioArchivero.Modelos;
using ServicioArchivero.Servicios;

var builder = WebApplication.CreateBuilder(args);

// Add services to the container.
builder.Services.AddControllers();

// Scoped, so each request gets a new ControlArchivosServicio built from four named connection
// strings.
builder.Services.AddScoped<IControlArchivos<Archivo>>(sp => new ControlArchivosServicio(builder.Configuration.GetConnectionString("BDConexion"), builder.Configuration.GetConnectionString("ServidorFTP"), builder.Configuration.GetConnectionString("UsuarioFTP"), builder.Configuration.GetConnectionString("PasswordFTP")));
var app = builder.Build();

// Configure the HTTP request pipeline.

app.UseHttpsRedirection();

app.UseAuthorization();

app.MapControllers();

app.Run();
