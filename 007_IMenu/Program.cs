/*
 * Builds the web host by registering the two data contexts and the display service as single
 * shared instances, along with controllers, SignalR and a background hosted service, then maps the
 * controllers and the two hub endpoints and runs.
 */
using I_Menu.Data;
using I_Menu.Hubs;
using I_Menu.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<CommonContext>();
builder.Services.AddSingleton<DisplaysContext>();
builder.Services.AddSingleton<DisplaysService>();
builder.Services.AddControllers();
builder.Services.AddSignalR();
builder.Services.AddHostedService<HubService>();

var app = builder.Build();
app.MapControllers();
app.MapHub<DevicesHub>("/DevicesHub");
app.MapHub<DisplaysHub>("/DisplaysHub");
app.Run();
