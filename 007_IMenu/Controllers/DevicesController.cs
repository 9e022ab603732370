/*
 * Declares an empty API controller at route api/Devices with no actions or state, so nothing is
 * handled at that path itself.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using I_Menu.Services;

namespace I_Menu.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DevicesController : ControllerBase
    {
        public DevicesController()
        {
            
        }
    }

}
