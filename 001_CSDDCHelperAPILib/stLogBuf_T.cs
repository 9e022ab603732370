using System.Runtime.InteropServices;


namespace CSDDCHelperAPILib
{
    /// <summary>
    /// 日志信息保存记录结构。
    /// </summary>
    public struct stLogBuf_T
    {
        /// <summary>
        /// circle buffer for save log.最大的记录条数。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 52000 )]
        public string sLogBuf;
    }
}
