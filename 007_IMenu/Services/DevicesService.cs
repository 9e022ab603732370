/*
 * Service class with an empty constructor and no members.
 */
namespace I_Menu.Services
{
    public class DevicesService
    {
        public DevicesService()
        {
        }
    }
}
