/*
 * Lets SignalR clients call display operations by name. SetDevices parses a JSON request and picks
 * the hub field whose type name, with "Service" removed, equals ServiceID. It resolves that type
 * from the service provider and invokes MethodID on it, with arguments built from Params.
 * Depending on the method name, it then broadcasts the current config and support data to every
 * client, and each new connection triggers the same broadcast.
 */
using I_Menu.Parameters;
using I_Menu.Services;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace I_Menu.Hubs
{
    public class DevicesHub : Hub
    {
        private readonly ILogger<DevicesHub> _logger;
        private readonly DisplaysService _displayService;
        private readonly IServiceProvider _serviceProvider;

        public DevicesHub(DisplaysService displayService, IServiceProvider serviceProvider, ILogger<DevicesHub> logger)
        {
            _logger = logger;
            _displayService = displayService;
            _serviceProvider = serviceProvider;
        }

        public void SetDevices(string Data)
        {
            try
            {
                // Nulls and unknown members are ignored, so a request without Params leaves Params
                // null and the method gets no arguments.
                var param = JsonConvert.DeserializeObject<JsonData>(Data, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                });
                // Only the hub's own fields are searched: _displayService has type
                // DisplaysService, so ServiceID "Displays" selects it. With no match, service is
                // null and the Invoke line throws into the catch below.
                var service = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.FieldType.Name.Replace("Service", "").Equals(param.ServiceID)).FirstOrDefault();

                List<object> ArgsList = new List<object>();
                if (param.Params != null)
                {
                    // Only integer, string and boolean values become arguments, taken in the
                    // dictionary's enumeration order; values of any other JSON type are skipped.
                    // Example: Params {"v":40} with MethodID "SetBrightness" yields [40].
                    foreach (var item in param.Params.fields.Values)
                    {
                        switch (item.Type)
                        {
                            case JTokenType.Integer:
                                ArgsList.Add(Convert.ToInt32(item));
                                break;
                            case JTokenType.String:
                                ArgsList.Add(Convert.ToString(item));
                                break;
                            case JTokenType.Boolean:
                                ArgsList.Add(Convert.ToBoolean(item));
                                break;
                        }
                    }
                }
                // The method runs on the instance the provider returns, not on the field's value.
                // The argument count and types must match the method's parameters, or reflection
                // throws.
                service.FieldType.GetMethod(param.MethodID).Invoke(_serviceProvider.GetService(service.FieldType), ArgsList.ToArray());

                if (param.MethodID.Contains("Reset") || param.MethodID.Contains("AutoVGA"))
                {
                    Clients.All.SendAsync("receiveConfigData", _displayService.GetDisplayConfig());
                    _logger.LogDebug("sendDisplayConfig");
                }

                // "Reset" passes both this check and the one above, so clients get the config
                // twice plus the support data.
                if (param.MethodID.Contains("Switch") || param.MethodID.Contains("Rescan") || param.MethodID.Equals("SetMonitor") || param.MethodID.Equals("Reset"))
                {
                    Clients.All.SendAsync("receiveConfigData", _displayService.GetDisplayConfig());
                    Clients.All.SendAsync("receiveSupportData", _displayService.GetDisplaySupport());
                }
            }
            catch (Exception ex)
            {
                // Every failure, including malformed JSON, is only logged, and the caller receives
                // no error.
                _logger.LogError(ex.Message);
            }

        }

        /// <summary>
        /// Sends to all clients, not only the one connecting, and the sends are not awaited.
        /// </summary>
        public override Task OnConnectedAsync()
        {
            Clients.All.SendAsync("receiveConfigData", _displayService.GetDisplayConfig());
            Clients.All.SendAsync("receiveSupportData", _displayService.GetDisplaySupport());
            return base.OnConnectedAsync();

        }
    }
}
