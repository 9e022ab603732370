/*
 * Exposes HTTP endpoints under api/Devices/Displays that pass display adjustments to the injected
 * DisplaysService and reply with its state. Each PUT action first calls a setter on the service
 * and then reads back GetDisplayConfig or GetDisplayInfo, so the reply shows the state after the
 * change. GET actions only read. The controller keeps no state beyond the service and logger it
 * receives through injection.
 */
using I_Menu.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using NLog;

namespace I_Menu.Controllers
{
    /// <summary>
    /// The literal Devices prefix nests these routes under the DevicesController path, and
    /// [controller] resolves to Displays.
    /// </summary>
    [Route("api/Devices/[controller]")]
    [ApiController]
    public class DisplaysController : ControllerBase
    {
        private readonly DisplaysService _displayService;
        private readonly ILogger<DisplaysController> _logger;


        public DisplaysController(DisplaysService displayService, ILogger<DisplaysController> logger)
        {
            _displayService = displayService;
             _logger = logger;
        }

        


        /// <summary>
        /// 设置对比度
        /// </summary>
        /// <param name="Contrast"></param>
        /// <returns></returns>
        [HttpPut]
        [Route("Contrast")]
        public IActionResult Contrast(int Contrast)
        {
            _displayService.SetContrast(Contrast);
            // The read happens after the setter returns, so the reply shows the configuration as
            // the service holds it after the change.
            return Ok(_displayService.GetDisplayConfig());
        }

        /// <summary>
        /// 设置亮度
        /// </summary>
        /// <param name="Brightness"></param>
        /// <returns></returns>
        [HttpPut]
        [Route("Brightness")]
        public IActionResult Brightness(int Brightness)
        {
            _displayService.SetBrightness(Brightness);
            return Ok(_displayService.GetDisplayConfig());
        }

        /// <summary>
        /// 显示当前显示器配置信息
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("CurrentDisplay")]
        public IActionResult CurrentDisplay()
        {
            return Ok(_displayService.GetDisplayConfig());
        }

        /// <summary>
        /// 显示器支持配置信息
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("DisplaySupport")]
        public IActionResult DisplaySupport()
        {
            // This logs with event id 1 on every call, and the message text is fixed.
            _logger.LogInformation(1, "NLog injected into DisplaysController");
            return Ok(_displayService.GetDisplaySupport());
        }

       
        /// <summary>
        /// 事实显示器切换显示器
        /// </summary>
        /// <param name="stDisplayName"></param>
        /// <returns></returns>
        [HttpPut]
        [Route("SwitchDisplay")]
        public IActionResult SwitchDisplay(string stDisplayName)
        {
            _displayService.SwitchDisplay(stDisplayName);
            // Unlike Contrast and Brightness, switching and color temperature reply with
            // GetDisplayInfo instead of GetDisplayConfig.
            return Ok(_displayService.GetDisplayInfo());
        }


        /// <summary>
        /// 色彩温度 2500k-9300k
        /// </summary>
        /// <param name="iColorTemplate"></param>
        /// <returns></returns>
        [HttpPut]
        [Route("ColorTemplate")]
        public IActionResult ColorTemplate(int iColorTemplate)
        {
            // The integer becomes a string with a K suffix, so 6500 is sent as "6500K", and no
            // range check is made here.
            _displayService.SetColorTemplate(iColorTemplate + "K");
            return Ok(_displayService.GetDisplayInfo());
        }
    }
}
