using System.Runtime.InteropServices;


namespace CSystemLib.Kernel32.Tick
{
    public class CTick
    {
        //Retrieves the number of milliseconds that have elapsed since the system was started
        [DllImport("kernel32.dll", EntryPoint = "GetTickCount")]
        public static extern int GetTickCount();

    }
}
