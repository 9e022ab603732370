/*
 * Request models. DevicesHub.SetDevices reads ServiceID and MethodID from JsonData to dispatch by
 * reflection, and Params gathers every property of the incoming params object into fields through
 * JsonExtensionData. ColorRGB declares 0 to 100 ranges, enforced only where data-annotation
 * validation runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace I_Menu.Parameters
{
    public class ColorRGB
    {
        [Range(0,100)]
        public int Red { get; set; }

        [Range(0, 100)]
        public int Green { get; set; }

        [Range(0, 100)]
        public int Blue { get; set; }
    }

    public class JsonData
    {
        public string ServiceID { get; set; }
        public string PluginID { get; set; }
        public string MethodID { get; set; }
        public Params Params { get; set; }
    }

    public class Params
    {
        [JsonExtensionData]
        public Dictionary<string, JToken> fields { get; set; } = new Dictionary<string, JToken>();
    }
}
