/*
 * Wraps the native DDCHelperLib.dll entry points for display enumeration, capability strings, EDID
 * and factory serial reads, and standard or extended VCP get/set. Each public wrapper fills a
 * marshalled package struct, takes the shared DDCCIDrvLock and runs the native call through
 * AsyncHandle, which blocks until the call finishes. While still holding the lock, it pulls the
 * native log buffer into the logger, which then clears that buffer. Results of the enumeration,
 * capability and EDID queries are kept in static fields that later calls read. For that reason,
 * EnumMonitorCapabilitesStr_CS must run before judgeMornitorSupportOneCapabilites can use its
 * default string, and DDCSupportJudge_CS must run before MonitorGetFactorySN_CS, because the judge
 * call recreates the EDID struct that the serial read overwrites.
 */
using CSDDCHelperAPILib.VCPCodeCmd;
using CSDDCHelperLib.VCPCodeCmd;
using CSeparatorLib.Symbol;
using CToolClassLib.Sys;
using ILoggerLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace CSDDCHelperAPILib
{
    #region DDC Sturct
    public partial class DDCHelperAPI
    {
        #region DDC Sturct Const
        /// <summary>
        /// MID_LEN sizes the inline manufacturer-ID and factory-serial buffers. MAX_PATH sizes the
        /// package message buffer. With ByValTStr, each buffer holds at most SizeConst-1 characters
        /// plus the terminator.
        /// </summary>
        public const int MID_LEN = 32;
        public const int MAX_PATH = 260;
        #endregion

        /// <summary>
        /// These static fields hold the last result of each native query and are shared by all
        /// callers. Each wrapper replaces its field on every call, so values read afterwards
        /// reflect only the most recent call.
        /// </summary>
        public static stDisplayPackage_T stDisplayPackage_t;
        public static stMonitorCapPackage_T stMonitorCapPackage_t;
        /// <summary>
        /// The fully qualified name refers to a type declared directly in namespace
        /// CSDDCHelperAPILib, not the nested DDCHelperAPI.stMonitorEDIDInfo_T below.
        /// DDCSupportJudge_CS refills it, and MonitorGetFactorySN_CS replaces its sSerialNumber.
        /// </summary>
        public static CSDDCHelperAPILib.stMonitorEDIDInfo_T stMonitorEDIDInfo_t;
        public static stMonitorSNDeal_T stMonitorSNDeal_t;

        #region Base DDC Class
        /// <summary>
        ///  清除DDC Lib 手机的Log，需要手动清除
        /// </summary>
        /// <returns></returns>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int logDDCDrvClean();


        /// <summary>
        ///  获取 DDC Lib log
        /// </summary>
        /// <returns></returns>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern string logGetDDCDrv();
        
        /// <summary>
        /// 接受返回的Log内容
        /// </summary>
        /// <param name="stLogBuf_t"></param>
        /// <returns></returns>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int logBufGetDDCDrv(ref stLogBuf_T stLogBuf_t);


        /// <summary>
        /// DDC 
        /// </summary>
        /// <param name="stDDCAPIPackage_t"></param>
        /// <returns></returns>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int DDCCIStruct(ref stDDCAPIPackage_T stDDCAPIPackage_t);


        /// <summary>
        /// Private, so callers reach it only through DDCCIHelperIni_CS, which adds locking and log
        /// collection.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int DDCCIHelperIni();




        /// <summary>
        /// Fills strName and strDeviceName as ';'-separated lists and sets curDispIndex.
        /// EnumDisplayIDIni_CS splits those lists by index.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int EnumDisplayIDIni(ref stDisplayPackage_T stDisplayPackage_t);


        /// <summary>
        /// Takes curDispIndex as input and writes the raw capability string into strCapabilites.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int EnumMonitorCapabilitesStr(ref stMonitorCapPackage_T stMonitorCapPackage_t);


        /// <summary>
        /// The wrapper treats a return value of 0 as support detected and EDID fields filled.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int DDCSupportJudge_C(int DispIndex, ref CSDDCHelperAPILib.stMonitorEDIDInfo_T stMonitorEDIDInfo_t);

    
        /// <summary>
        /// Reads extCode, iSNLength and iReadLength from the struct and writes back sSerialNumber.
        /// The wrapper treats a return value of 0 as success.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int MonitorGetFactorySN_C(int DispIndex, ref stMonitorSNDeal_T stMonitorSNDeal_t);

        /// <summary>
        /// 标准的VCP 协议码口
        /// </summary>
        /// <param name="stDDCAPIPackage_t"></param>
        /// <returns></returns>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int getStandardDDCCIValue_C(ref stDDCAPIPackage_T stDDCAPIPackage_t);

        /// <summary>
        /// Used by setStandardDDCCIValue_CS, whose only result is this return code.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int setStandardDDCCIValue_C(ref stDDCAPIPackage_T stDDCAPIPackage_t);

        /// <summary>
        /// Shared by getBRISALIOExternDDCCI_VCPSupportFun_CS, getBRISALIOExternDDCCIValue_CS and
        /// getExternDDCCIValue_CS. Each builds a different abSend and reads CurValue, MaxValue or
        /// abRecv afterwards.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int getBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_T stDDCAPIPackage_t);
        

        /// <summary>
        /// Shared by setBRISALIOExternDDCCIValue_CS and setExternDDCCIValue_CS, both with iFlag 2.
        /// </summary>
        [DllImport("DDCHelperLib.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int setBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_T stDDCAPIPackage_t);
        
        #endregion

        #region Base DDC Stuct
        /// <summary>
        /// strName and strDeviceName are parallel lists: entry i of one is assumed to describe the
        /// same display as entry i of the other. Each is limited to 1023 characters inline.
        /// </summary>
        public struct stDisplayPackage_T
        {
            public int curDispIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string strName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string strDeviceName;
        };

        /// <summary>
        /// The Int16.MaxValue (32767) character inline buffer makes this struct very large, and it
        /// is marshalled in both directions on every call.
        /// </summary>
        public struct stMonitorCapPackage_T
        {
            public int curDispIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Int16.MaxValue)]
            public string strCapabilites;
        };
        /// <summary>
        /// Every string here is an inline fixed buffer, so longer native text is cut to SizeConst-1
        /// characters.
        /// </summary>
        public struct stMonitorEDIDInfo_T
        {
            public int iSizeInch; //显示器大尺寸
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MID_LEN)]
            public string sManufactureID; //厂商ID
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string sSerialNumber; //序列号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapBuildDateDisplay; 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapBuildId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapSwBuiId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapSWFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapActiveFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapSwBuiDispFm;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapSoftWareVer;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapCmptSwBuildDisp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapCmptSwBuildId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapCmptSwInst4Char;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SWCapAcntsApchSupprt;
        };

        /// <summary>
        /// 返回工厂SN 信息
        /// </summary>
        public struct stMonitorSNDeal_T
        {
            /// <summary>
            /// Holds up to MID_LEN-1 = 31 characters. MonitorGetFactorySN_CS keeps at most 14 of
            /// them.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MID_LEN)]
            public string sSerialNumber;
            public int iSNLength;   //SN 长度
            public int extCode;     //与当前显示器协议相关的码口定义　BRISALIO --> 19
            public int iReadLength; //读取长度
        };


        /// <summary>
        /// Field order and sizes must match the native struct exactly, because it is passed by ref.
        /// Read wrappers put 0x01 in abSend[0] and write wrappers put 0x03 there, with opcode bytes
        /// from index 1 onward. iabSendLength counts that first byte too.
        /// </summary>
        public struct stDDCAPIPackage_T
        {
            public int curDispIndex; //设备索引 0: 表示主屏  1: 表示副屏
            public byte Command;       // VCP Opcode 主屏码口
            public byte ResultCode;    // DDCCI 读取返回代码
            public int CurValue;
            public int MaxValue;
            public int iFlag; //状态码
            public int i32ReservedField;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            private string sMessage;

            /// <summary>
            /// Both lengths are bytes, so a computed length above 255 wraps when cast (for example,
            /// 1 + 260 becomes 5).
            /// </summary>
            public byte iabSendLength;       // abSend 传输有效长度
            public byte iabRecvLength;        // abRecv 获取数据有效长度

            /// <summary>
            /// Wrappers allocate these arrays with exactly 520 entries to match SizeConst for
            /// by-value array marshalling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 520)]
            public byte[] abSend;     // 发送Buf

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 520)]
            public byte[] abRecv;
        };

        #region 日志记录
        /// <summary>
        /// 日志输出
        /// </summary>
        /// <param name="iRow">行号</param>
        /// <param name="sLog">输出内容</param>
        private static void logDDCDrvRecord(int iRow, string sLog)
        {
  
            // When no logger is set, logDDCDrvClean is not called either, so the native log keeps
            // growing until a logger exists.
            if (CILogger.Logger != null)
            {
                CILogger.Logger.LogDebug(LOG_TAG, "--R:" + iRow + "--:" + sLog);//记录Debug日志
                // Clears the native buffer after recording, so the next logBufGetDDCDrv returns
                // only entries produced after this point.
                logDDCDrvClean();
            }
        }
        #endregion
        #endregion

        #region Change Lib path
        //获取 DLL Path
        private string sDDCLibPath = System.Environment.CurrentDirectory;


        #endregion

        #region DDC Function

        #region DDCC 返回Log
        /// <summary>
        /// DDCCIHelperIni
        /// </summary>
        /// <returns> 0 :成功 </returns>
        public static int DDCCIHelperIni_CS()
        {     
            // Returns the native result unchanged. The lambda assigns it from the worker thread
            // before AsyncHandle returns.
            int i32RetResult = 0x00;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    i32RetResult = DDCCIHelperIni();
                });
                // Log collection stays inside the lock so that native log text from two concurrent
                // wrappers is not mixed or cleared by the other caller.
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
            }
            return i32RetResult;
        }
     
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
        static string sLogBugSave = string.Empty;

        #endregion

        #region Display Info
        /// <summary>
        /// 枚举[@设备]显示器ID
        /// </summary>
        /// <param name="aListDisplay">显示器名称</param>
        /// <param name="CurDisplayName">当前显示器</param>
        /// <returns> 当前显示器的ID</returns>

        public static Dictionary<string, string> dicDisplayAndDeviceName = new Dictionary<string, string>();
        /// <summary>
        /// Splits the native name and device lists, fills dicDisplayAndDeviceName and aListDisplay,
        /// sets CurDisplayName from the native current index, and returns that index.
        /// </summary>
        public static int EnumDisplayIDIni_CS(ref List<string> aListDisplay, ref string CurDisplayName)
        {
            // Assigning a new struct discards the previous enumeration before the native call
            // refills the shared field.
            stDisplayPackage_t = new stDisplayPackage_T();
            dicDisplayAndDeviceName.Clear();

            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    EnumDisplayIDIni(ref stDisplayPackage_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
            }
            // Only logs a warning; processing continues. A single display without ';' still splits
            // into one entry.
            if (string.IsNullOrEmpty(stDisplayPackage_t.strName) || !stDisplayPackage_t.strName.Contains(";"))
            {
                CILogger.Logger?.LogWarn(LOG_TAG, "stDisplayPackage_t.strName == Empty");
            }
            // Names drop empty entries but device names keep them, so both lists stay
            // index-aligned only when neither contains empty slots. For example, "A;B;" gives
            // ["A","B"], while a device list ending in ';' gives three entries, the last one
            // empty.
            List<string> aListDisplayTmp = stDisplayPackage_t.strName.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<string> aListDeviceNameTmp = stDisplayPackage_t.strDeviceName.Split(new string[] { ";" }, StringSplitOptions.None).ToList();
            CILogger.Logger?.LogInfo(LOG_TAG, "stDisplayPackage_t.strDeviceName =" + stDisplayPackage_t.strDeviceName);
            // If the device entry contains "DISPLAY" (case-insensitive through ToUpper), it is
            // shortened by StringDeal.BeforCountBackTheNCWithoutC using CSeparator.sPathDiv and 1.
            // Otherwise, or when indexing throws (for example, a shorter device list), the name
            // maps to \\.\DISPLAY1.
            Action<int> actionAdd = (iIndex) =>
            {
                try
                {
                    if (aListDeviceNameTmp[iIndex].ToUpper().Contains("DISPLAY"))
                    {
                        string sDevicesName = CToolClassLib.StrDeal.StringDeal.BeforCountBackTheNCWithoutC(aListDeviceNameTmp[iIndex], CSeparatorLib.Symbol.CSeparator.sPathDiv, 1);
                        dicDisplayAndDeviceName.Add(aListDisplayTmp[iIndex], sDevicesName);
                    }
                    else
                    {
                        dicDisplayAndDeviceName.Add(aListDisplayTmp[iIndex], "\\\\.\\DISPLAY1");
                    }
                  
                }
                catch(Exception exc)
                {
                    CILogger.Logger?.LogError(LOG_TAG, exc.ToString());
                    dicDisplayAndDeviceName.Add(aListDisplayTmp[iIndex], "\\\\.\\DISPLAY1");
                }
            };
            // With two or more displays, each name is prefixed with its index before actionAdd
            // runs, so identical names such as "Mon;Mon" become the distinct keys "0-Mon" and
            // "1-Mon". A single display keeps its raw name.
            if (aListDisplayTmp.Count >= 2)
            {
                for (int i = 0; i < aListDisplayTmp.Count; i++)
                {
                    aListDisplayTmp[i] = i + "-" + aListDisplayTmp[i];
                    actionAdd(i);
                }
            }
            else if (aListDisplayTmp.Count > 0)
            {
                actionAdd(0);
            }

            aListDisplay = aListDisplayTmp;
            if (aListDisplay.Count > 0)
            {
                // Assumes the native curDispIndex is below the list count; otherwise the indexer
                // throws ArgumentOutOfRangeException.
                CurDisplayName = aListDisplay[stDisplayPackage_t.curDispIndex];
            }
            CILogger.Logger?.LogInfo(LOG_TAG, "stDisplayPackage_t.strName ==" + stDisplayPackage_t.ToString());
            // Returns the native index even when no display names were found.
            return stDisplayPackage_t.curDispIndex;
        }

        #endregion

        #region Display Capbile
        /// <summary>
        /// 返回显示器 Capabilites 
        /// </summary>
        /// <param name="DispIndex"></param>
        /// <returns></returns>
        public static bool EnumMonitorCapabilitesStr_CS(int DispIndex)
        {
            // Recreating the struct clears the previously cached capability string before the new
            // query.
            stMonitorCapPackage_t = new stMonitorCapPackage_T();
            stMonitorCapPackage_t.curDispIndex = DispIndex;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    EnumMonitorCapabilitesStr(ref stMonitorCapPackage_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
            }
            CILogger.Logger?.LogDebug(LOG_TAG,"CapString:" + stMonitorCapPackage_t.strCapabilites);
            // Lowercase "vcp(" is checked before uppercase. On a match, the shared field is
            // replaced by the extracted VCP section, so judgeMornitorSupportOneCapabilites later
            // searches only that section.
            if (stMonitorCapPackage_t.strCapabilites.Contains("vcp("))
            {
                stMonitorCapPackage_t.strCapabilites = CToolClassLib.StrDeal.StringDeal.CapabilitesStringGetVCPString(stMonitorCapPackage_t.strCapabilites, "vcp(");
                return true;
            }
            else if (stMonitorCapPackage_t.strCapabilites.Contains("VCP("))
            {
                stMonitorCapPackage_t.strCapabilites = CToolClassLib.StrDeal.StringDeal.CapabilitesStringGetVCPString(stMonitorCapPackage_t.strCapabilites,"VCP(");
                return true;

            }          
            // Leaving the field empty makes judgeMornitorSupportOneCapabilites with a null
            // argument return true, meaning every code is treated as supported.
            stMonitorCapPackage_t.strCapabilites = string.Empty;//没有找到合适的VCP Cap，清空数据
            return false;
        }

        /// <summary>
        /// 性能显示器 Capabilites 是否支持某个码口
        /// </summary>
        /// <param name="bOneVCPCode">码口</param>
        /// <param name="sVCPCodeFun">显示器返回的VCP码</param>
        /// <returns></returns>
        public static bool judgeMornitorSupportOneCapabilites(byte bOneVCPCode, string sVCPCodeFun = null)
        {
            // Three cases apply. An explicit "" returns false. A null argument falls back to the
            // cached capability string. An empty cached string returns true.
            if (String.Empty.Equals(sVCPCodeFun))
            {
                return false;
            }
            if (sVCPCodeFun == null)//默认取主屏的VCPCodeFun
            {
                sVCPCodeFun = stMonitorCapPackage_t.strCapabilites;
            }
            if (string.IsNullOrEmpty(sVCPCodeFun))//视为Cap为空，使用默认的全功能
            {
                return true;
            }
            // Formats the code as two uppercase hex digits, for example 0x0B gives "0B" and 0x10
            // gives "10", and that text is searched for in the VCP string.
            string sOneVCPCode = bOneVCPCode.ToString("X2");
            if (CToolClassLib.StrDeal.StringDeal.VCPStringSupportFunVCPCode(sVCPCodeFun, sOneVCPCode))
            {
                return true;
            }    
            return false;
        }
        #endregion

        #region EDID /EDID + Factory SN(Only Support BRISALIO)
        /// <summary>
        /// 判断显示器是否支持DDC，并读取EDID信息
        /// </summary>
        /// <param name="DispIndex">显示其索引</param>
        /// <returns></returns>
        public static bool DDCSupportJudge_CS(int DispIndex)
        {
            int i32Ret = 0;
            lock (DDCCIDrvLock)
            {
                // The struct is recreated inside the lock before the call, so even a failed call
                // replaces older EDID data, including any serial set by MonitorGetFactorySN_CS.
                stMonitorEDIDInfo_t = new CSDDCHelperAPILib.stMonitorEDIDInfo_T();
                AsyncHandle(() =>
                {
                    i32Ret = DDCSupportJudge_C(DispIndex,ref stMonitorEDIDInfo_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
            }
            if (i32Ret == 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 获取工厂SN 信息
        /// </summary>
        /// <param name="DispIndex">显示其索引</param>
        /// <returns></returns>
        public static bool MonitorGetFactorySN_CS(int DispIndex,int iSNLength = 20, int iReadLength = 32)
        {
            int i32Ret = 0;
            lock (DDCCIDrvLock)
            {
                stMonitorSNDeal_t = new stMonitorSNDeal_T();
                // All three inputs are set before the native call. The defaults ask for a
                // 20-character SN with a 32-byte read.
                stMonitorSNDeal_t.extCode = 0x13;
                stMonitorSNDeal_t.iReadLength = iReadLength;
                stMonitorSNDeal_t.iSNLength = iSNLength;

                AsyncHandle(() =>
                {
                    i32Ret = MonitorGetFactorySN_C(DispIndex,ref stMonitorSNDeal_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
                // Success needs return value 0 and at least 13 characters. Serials of 14 or more
                // characters are cut to the first 14 (a 20-character SN keeps characters 0 to 13),
                // and a 13-character serial is kept whole. Either way, the result overwrites the
                // EDID serial in the shared struct.
                if (i32Ret == 0 && stMonitorSNDeal_t.sSerialNumber.Length >= 13)
                {//SN 号读取成功
                    logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), "EDID    SN=" + stMonitorEDIDInfo_t.sSerialNumber);
                    logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), "Factory SN=" + stMonitorSNDeal_t.sSerialNumber);
                    if (stMonitorSNDeal_t.sSerialNumber.Length >= 14)
                    {
                        stMonitorEDIDInfo_t.sSerialNumber = stMonitorSNDeal_t.sSerialNumber.Substring(0, 14); //根据与底层约定的截取
                    }
                    else
                    {
                        stMonitorEDIDInfo_t.sSerialNumber = stMonitorSNDeal_t.sSerialNumber;
                    }
                    return true;
                }
                // On failure the EDID serial stays as DDCSupportJudge_CS left it.
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), "Factory SN = Fail");
            }
            return false;
        }
        #endregion

        #region DDC 企图

        #region VCP Support Fun
        /// <summary>
        /// 获取VCP 命令
        /// </summary>
        /// <param name="DispIndex">显示其索引</param>
        /// <param name="eVCPOpBRISALIOAppCommand_e">应用层码口</param>
        /// <param name="eVCPOpTPVACode_e">业务命码口</param>
        /// <param name="extCode">扩展码口</param>
        /// <returns>读取的值</returns>
        public static uint getBRISALIOExternDDCCI_VCPSupportFun_CS(int DispIndex, StdVcpCommands.eVCPOpCode_E eVCPOpBRISALIOAppCommand_e, StdVcpCommands.eVCPOpCode_E eVCPOpTPVACode_e,byte extCode)
        {
            // Builds the same 4-byte request as getBRISALIOExternDDCCIValue_CS, but ignores the
            // native return code and MaxValue and casts CurValue to uint, so -1 comes back as
            // 4294967295.
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            stDDCAPIPackage_t.abRecv = new byte[520];
            stDDCAPIPackage_t.iFlag = 1;

            stDDCAPIPackage_t.abSend[0] = 0x01;//长度
            stDDCAPIPackage_t.abSend[1] = (byte)eVCPOpBRISALIOAppCommand_e;//0xE3
            stDDCAPIPackage_t.abSend[2] = (byte)eVCPOpTPVACode_e;//0x07
            stDDCAPIPackage_t.abSend[3] = extCode; //扩展码口
            stDDCAPIPackage_t.iabSendLength = 4;
            // Asks the native side for 8 response bytes. Only CurValue is read back here.
            stDDCAPIPackage_t.iabRecvLength = 8;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    getBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
                return (uint)stDDCAPIPackage_t.CurValue;
            }
        }


        #endregion


        /// <summary>
        /// 标准 DDC 接口
        /// </summary>

        #region StandardDDCCI

        /// <summary>
        /// 获取VCP OPCode码口
        /// </summary>
        /// <param name="DispIndex">设备索引 0: 表示主屏  1: 表示副屏</param>
        /// <param name="bOPCode">OPCode 主屏码口</param>
        /// <param name="iMaxValue"></param>
        /// <returns>DDCCI读取返回值 当current为读取的值</returns>
        public static int getStandardDDCCIValue_CS(int DispIndex, StdVcpCommands.eVCPOpCode_E eVCPOpCode_e, ref int iMaxValue)
        {
            // Sets both Command and abSend[1] to the opcode. The native return code is discarded;
            // callers get CurValue as the result and MaxValue through iMaxValue.
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            stDDCAPIPackage_t.abRecv = new byte[520];
            stDDCAPIPackage_t.Command = (byte)eVCPOpCode_e;
            stDDCAPIPackage_t.iFlag = 1; //设置为1的含义为 8位
            stDDCAPIPackage_t.abSend[0] = 0x01;
            stDDCAPIPackage_t.abSend[1] = (byte)eVCPOpCode_e;
            // iabRecvLength stays 0 here, unlike the extended reads, which request 8.
            stDDCAPIPackage_t.iabSendLength = 2;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    getStandardDDCCIValue_C(ref stDDCAPIPackage_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
                iMaxValue = stDDCAPIPackage_t.MaxValue;
                return stDDCAPIPackage_t.CurValue;
            }
        }

        /// <summary>
        /// 设置标准VCP Op-Code 值
        /// </summary>
        /// <param name="DispIndex">设备索引 0: 表示主屏  1: 表示副屏</param>
        /// <param name="bOPCode">OPCode 主屏码口</param>
        /// <param name="i32Value">设定值</param>
        /// <returns> 0 ：成功 非0 ：错误ID</returns>
        public static int setStandardDDCCIValue_CS(int DispIndex, StdVcpCommands.eVCPOpCode_E eVCPOpCode_e, int i32Value)
        {
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            stDDCAPIPackage_t.Command = (byte)eVCPOpCode_e;
            stDDCAPIPackage_t.iFlag = 1; //设置为1的含义为 8位
            stDDCAPIPackage_t.abSend[0] = 0x03;//长度
            stDDCAPIPackage_t.abSend[1] = (byte)eVCPOpCode_e;
            // The value is sent big-endian in two bytes: 300 (0x012C) gives 0x01, 0x2C. Bits above
            // 16 are dropped, so 0x10064 goes out as 0x00, 0x64, while CurValue still carries the
            // full int.
            stDDCAPIPackage_t.abSend[2] = ((byte)((i32Value >> 8) & 0xFF));
            stDDCAPIPackage_t.abSend[3] = ((byte)(i32Value & 0xFF));
            stDDCAPIPackage_t.iabSendLength = 4;
            stDDCAPIPackage_t.CurValue = i32Value;

            int iResult = 0;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    iResult = setStandardDDCCIValue_C(ref stDDCAPIPackage_t);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
                return iResult;
            }
        }

        /// <summary>
        /// The cast keeps the numeric opcode, so this overload forwards a CGMenuStdVCPCmd code to
        /// the StdVcpCommands version unchanged.
        /// </summary>
        public static int getStandardDDCCIValue_CS(int DispIndex, CGMenuStdVCPCmd.eVCPOpCode_E eVCPOpCode_e, ref int iMaxValue)
        {
            return getStandardDDCCIValue_CS(DispIndex, (StdVcpCommands.eVCPOpCode_E)eVCPOpCode_e, ref iMaxValue);
        }

        public static int setStandardDDCCIValue_CS(int DispIndex, CGMenuStdVCPCmd.eVCPOpCode_E eVCPOpCode_e, int i32Value)
        {
            return setStandardDDCCIValue_CS(DispIndex, (StdVcpCommands.eVCPOpCode_E)eVCPOpCode_e, i32Value);
        }
        #endregion

        /// <summary>
        /// 扩展DDCCI 定制化操作
        /// </summary>

        #region ExtrenDDCCI
        /// <summary>
        /// 获取VCP 命令
        /// </summary>
        /// <param name="DispIndex">显示其索引</param>
        /// <param name="eVCPOpBRISALIOAppCommand_e">应用层码口</param>
        /// <param name="eVCPOpTPVACode_e">业务命码口</param>
        /// <param name="extCode">扩展码口</param>
        /// <param name="iMaxValue"></param>
        /// <returns>DDCCI读取返回值 当current为读取的值</returns>
        public static int getBRISALIOExternDDCCIValue_CS(int DispIndex, StdVcpCommands.eVCPOpCode_E eVCPOpBRISALIOAppCommand_e, StdVcpCommands.eVCPOpCode_E eVCPOpTPVACode_e, byte extCode, ref int iMaxValue)
        {
            // Request layout is [0x01, app command, code, extCode], 4 bytes, with 8 response bytes
            // requested. The native return code is ignored, and the result is CurValue with
            // MaxValue returned through iMaxValue.
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            stDDCAPIPackage_t.abRecv = new byte[520];
            stDDCAPIPackage_t.iFlag = 1;

            stDDCAPIPackage_t.abSend[0] = 0x01;//长度
            stDDCAPIPackage_t.abSend[1] = (byte)eVCPOpBRISALIOAppCommand_e;//0xE3
            stDDCAPIPackage_t.abSend[2] = (byte)eVCPOpTPVACode_e;//0x07
            stDDCAPIPackage_t.abSend[3] = extCode; //扩展码口
            stDDCAPIPackage_t.iabSendLength = 4;

            stDDCAPIPackage_t.iabRecvLength = 8;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    getBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_t);
                });

                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
                iMaxValue = stDDCAPIPackage_t.MaxValue;
                return stDDCAPIPackage_t.CurValue;
            }
        }


        /// <summary>
        /// 获取VCP 命令
        /// </summary>
        /// <param name="DispIndex">设备索引 0: 表示主屏  1: 表示副屏</param>
        /// <param name="eVCPOpBRISALIOAppCommand_e">OPCode 主屏码口</param>
        /// <param name="eVCPOpTPVACode_e">OPCode 主屏码口</param>
        /// <param name="extCode">扩展码口定义</param>
        /// <param name="i32Value">设定值</param>
        /// <returns>0 ：成功 非0 ：错误ID</returns>
        public static int setBRISALIOExternDDCCIValue_CS(int DispIndex, StdVcpCommands.eVCPOpCode_E eVCPOpBRISALIOAppCommand_e, StdVcpCommands.eVCPOpCode_E eVCPOpTPVACode_e, byte extCode, int i32Value)
        {
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            // Extended writes use iFlag 2, while every read and the standard write use 1.
            stDDCAPIPackage_t.iFlag = 2;

            // Layout is [0x03, app command, code, extCode, high byte, low byte], 6 bytes. A value
            // of 0x0150 sends 0x01, 0x50.
            stDDCAPIPackage_t.abSend[0] = 0x03;//长度
            stDDCAPIPackage_t.abSend[1] = (byte)eVCPOpBRISALIOAppCommand_e;
            stDDCAPIPackage_t.abSend[2] = (byte)eVCPOpTPVACode_e;
            stDDCAPIPackage_t.abSend[3] = extCode; //扩展码口
            stDDCAPIPackage_t.abSend[4] = ((byte)((i32Value >> 8) & 0xFF));
            stDDCAPIPackage_t.abSend[5] = ((byte)(i32Value & 0xFF));
            stDDCAPIPackage_t.iabSendLength = 6;
            stDDCAPIPackage_t.CurValue = i32Value;

            int iResult = 0;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    iResult = setBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_t);
                   
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
            }
            // iResult was assigned on the worker thread before the Wait inside AsyncHandle
            // returned, so it is final here.
            return iResult;
        }

        /// <summary>
        /// 获取模数转换VCP 命令
        /// </summary>
        /// <param name="DispIndex">设备索引 0: 表示主屏  1: 表示副屏</param>
        /// <param name="bOPCode">OPCode 主屏码口</param>
        /// <param name="sOPCode">OPCode 主屏副口</param>
        /// <param name="bOPCodeExt">OPCode 主屏码口扩展</param>
        /// <param name="sOPCodeExt">OPCode 主屏副口扩展</param>
        /// <returns>0 ：成功 非0 ：错误ID</returns>
        public static int getExternDDCCIValue_CS(int DispIndex, byte[] bArraySend, int iArrayLength, byte[] bArrayRecv, int iRecv = 8)
        {
            // Copies iArrayLength bytes after the 0x01 marker. bArraySend must hold that many
            // bytes, and 1 + iArrayLength must stay within 520. The returned value is
            // iabRecvLength as left by the native call, not a status code.
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            stDDCAPIPackage_t.abRecv = new byte[520];
            stDDCAPIPackage_t.iFlag = 1;

            stDDCAPIPackage_t.abSend[0] = 0x01;//长度

            for (int i = 0; i < iArrayLength; i++)
            {
                stDDCAPIPackage_t.abSend[i + 1] = bArraySend[i];
            }
            stDDCAPIPackage_t.iabSendLength = (byte)(1 + iArrayLength);
            stDDCAPIPackage_t.iabRecvLength = (byte)iRecv;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    getBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_t);

                    // Runs inside the task, so if bArrayRecv is null or shorter than
                    // iabRecvLength, the exception surfaces as an AggregateException from Wait.
                    Array.Copy(stDDCAPIPackage_t.abRecv, bArrayRecv, stDDCAPIPackage_t.iabRecvLength);
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
                return stDDCAPIPackage_t.iabRecvLength;
            }
        }

        /// <summary>
        /// 设置模数转换VCP 命令
        /// </summary>
        /// <param name="DispIndex">设备索引 0: 表示主屏  1: 表示副屏</param>
        /// <param name="bOPCode">OPCode 主屏码口</param>
        /// <param name="i32Value">设定值</param>
        /// <param name="bOPCodeExt">OPCode 主屏码口扩展</param>
        /// <returns>0 ：成功 非0 ：错误ID</returns>
        public static int setExternDDCCIValue_CS(int DispIndex, byte[] bArraySend, int iArrayLength)
        {
            // Raw counterpart of setBRISALIOExternDDCCIValue_CS: the caller supplies every byte
            // after the 0x03 marker, and the native return code is returned.
            stDDCAPIPackage_T stDDCAPIPackage_t = new stDDCAPIPackage_T();
            stDDCAPIPackage_t.curDispIndex = DispIndex;
            stDDCAPIPackage_t.abSend = new byte[520];
            stDDCAPIPackage_t.iFlag = 2;

            stDDCAPIPackage_t.abSend[0] = 0x03;//长度
            for (int i = 0; i < iArrayLength; i++)
            {
                stDDCAPIPackage_t.abSend[i + 1] = bArraySend[i];
            }
            stDDCAPIPackage_t.iabSendLength = (byte)(1 + iArrayLength);

            int iResult = 0;
            lock (DDCCIDrvLock)
            {
                AsyncHandle(() =>
                {
                    iResult = setBRISALIOExternDDCCIValue_C(ref stDDCAPIPackage_t);
                    
                });
                stLogBuf_T struBuf = new stLogBuf_T();
                logBufGetDDCDrv(ref struBuf);
                logDDCDrvRecord(CWinSysGetCodeFile.GetLineNum(), struBuf.sLogBuf);
            }
            return iResult;
        }

        #endregion

        #endregion
        #region Common Function
        /// <summary>
        /// Runs the action on a thread-pool thread and blocks on Wait, so callers still hold
        /// DDCCIDrvLock for the whole native call and every DLL call is serialized. Exceptions from
        /// the action come out of Wait as AggregateException, and the method returns true in every
        /// other case.
        /// </summary>
        private static bool AsyncHandle(Action Action)
        {
            Task.Run(() =>
            {
                Action.Invoke();
            }).Wait();
            return true;
        }

        #endregion
        /// <summary>
        /// Holds the DDCHelperAPI type, used as the tag on every log line written by this class.
        /// </summary>
        private static Type LOG_TAG = MethodBase.GetCurrentMethod().DeclaringType;//Log TAG
        /// <summary>
        /// One lock object for every wrapper, so enumeration, capability, EDID and VCP traffic
        /// never overlap.
        /// </summary>
        private static object DDCCIDrvLock = new object();//线程Lock
        #endregion
        //---------------------------------------------BRISALIO 业务定制------------------------------------------------------------
        #region BRISALIO 业务定制
        public static bool AsyncHandleFlag = false;
        #endregion
    }
}
#endregion
