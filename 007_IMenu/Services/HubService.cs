/*
 * Pushes the current display config to every DevicesHub client whenever any SetupConfig
 * orientation is assigned. It subscribes to the static OrientationChanged event in its
 * constructor, and ExecuteAsync only idles in one-second steps until the host asks it to stop.
 */
using I_Menu.Entities.DevicesConfig.DisplayConfig;
using I_Menu.Hubs;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace I_Menu.Services
{
    public class HubService  : BackgroundService
    {
        private readonly IHubContext<DevicesHub> _hubContext;
        private readonly DisplaysService _displayService;
        public HubService(IHubContext<DevicesHub> hubContext, DisplaysService displayService)
        {
            _hubContext = hubContext;
            _displayService = displayService;
            SetupConfig.OrientationChanged += SetupConfig_OrientationChanged;
        }

        private void SetupConfig_OrientationChanged(object sender, EventArgs e)
        {
            _hubContext.Clients.All.SendAsync("receiveConfigData", _displayService.GetDisplayConfig());
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                // The delay receives no token, so shutdown can wait up to one second.
                await Task.Delay(1000);
            }
        }
    }
}
