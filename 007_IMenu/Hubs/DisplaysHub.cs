/*
 * A second hub over the same DisplaysService. SendMessage relays two caller-supplied strings to
 * every client as config and support data, and a new connection broadcasts the current display's
 * config and support.
 */
using I_Menu.Entities.DevicesConfig.DisplayConfig;
using I_Menu.Services;
using Microsoft.AspNetCore.SignalR;
using System.Threading.Tasks;

namespace I_Menu.Hubs
{
    public class DisplaysHub : Hub
    {
        private readonly DisplaysService _displayService;
        public DisplaysHub(DisplaysService displayService)
        {
            _displayService = displayService;
        }

        public Task SendMessage(string stConfigData, string stSupportData)
        {
            // This send is not awaited; only the support send's task is returned to the caller.
            Clients.All.SendAsync("receiveConfigData", stConfigData);
            return Clients.All.SendAsync("receiveSupportData", stSupportData);
        }

        public override Task OnConnectedAsync()
        {
            Clients.All.SendAsync("receiveConfigData", _displayService.GetDisplayConfig());
            Clients.All.SendAsync("receiveSupportData", _displayService.GetDisplaySupport());
            return base.OnConnectedAsync();

        }
    }
}
