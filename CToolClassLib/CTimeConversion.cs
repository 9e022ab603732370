/*
 * Converts minutes to milliseconds; for example, 5 gives 300000.
 */
namespace CToolClassLib
{
    public class CTimeConversion
    {
        public static int iMinuteToMillisecond(int iMinute)
        {
            return iMinute * 60 * 1000;
        }
    }
}
