/*
 * Keeps the state of one selected monitor, reads its settings over DDC/CI through the helper
 * library and sends changes back to it, using the operating system only for resolution,
 * orientation and display-state calls. The constructor must run three steps in order:
 * DisplayDDCInit picks the monitor index, name and DDC/CI support; DisplayInit builds a Display
 * whose config and support flags LoadDisplayConfig fills; EventInit attaches the two timer
 * handlers. Each public setter compares the new value with curDisplay's cached config, updates the
 * cache and then sends one VCP code with G_DisplayIDIndex. Two timers act in the background: a
 * 2-second power timer handles scheduled and idle standby, and a 4-second poll follows the
 * monitor's reported orientation. fnSwitchDisplay and DisplayRescan repeat the DDC and display
 * initialisation on the same object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Timers;

using Microsoft.Extensions.Logging;

using CSDDCHelperAPILib;
using CSDDCHelperAPILib.VCPCodeCmd;
using CSDDCHelperLib.VCPCodeCmd;
using CToolClassLib;
using CToolClassLib.Sys;
using I_Menu.Entities;
using I_Menu.Entities.DevicesConfig.DisplayConfig;
using IniFileDealLib;
using System.Threading;
using static CSDDCHelperAPILib.VCPCodeCmd.CGMenuStdVCPCmd;
using static CSDDCHelperLib.VCPCodeCmd.CSmartControlBRISALIOExtCmd;
using Timer = System.Timers.Timer;
using PowerMode_E = CSDDCHelperAPILib.VCPCodeCmd.CGMenuStdVCPCmd.PowerMode_E;

namespace I_Menu.Data
{
    // 显示逻辑类
    public class DisplaysContext
    {
        /// <summary>
        /// Supplies XML load and save, deep copy, capability checks, enum-name lookup and parameter
        /// checks. The methods here do not read VCP capabilities themselves.
        /// </summary>
        private readonly CommonContext _commonContext;
        private readonly ILogger<DisplaysContext> _logger;
        

        // 显示设备链表
        public List<Display> displays = new List<Display>();

        // DDC-CI当前显示设备的索引，用于子类方法调用
        public Display curDisplay;
        /// <summary>
        /// Index into G_aListDisplayName that every DDC helper call receives. Only DisplayDDCInit
        /// sets it, so a switch or rescan moves every later command to the new monitor.
        /// </summary>
        public int G_DisplayIDIndex;
        /// <summary>
        /// When false, LoadDisplayConfig stops after the EDID, resolution and orientation data and
        /// reads no VCP values.
        /// </summary>
        public bool G_bSupportDDCCICommand;
        public List<string> G_aListDisplayName = new List<string>();
        public string G_CurDisplayName = string.Empty;
        /// <summary>
        /// Result of the capabilities enumeration from the last DisplayDDCInit that found DDC/CI
        /// support. When support is false it keeps its previous value.
        /// </summary>
        public bool bResult;
        /// <summary>
        /// Operating-system device name looked up from G_CurDisplayName. The resolution and
        /// orientation calls receive it. It is null when the name is not in the helper's
        /// dictionary.
        /// </summary>
        public string sDeviceName;

        /// <summary>
        /// Interval is 2000 ms. TimerPower_Tick runs on it, and only TimerPowerStateDeal turns it
        /// on or off.
        /// </summary>
        public Timer timer = new Timer(2000);
        /// <summary>
        /// Power state as this class last set or inferred it. It starts ON, becomes StandBy only
        /// after this class sends the DDC standby command, and returns to ON when TimerPower_Tick
        /// sees input within the last 3 s.
        /// </summary>
        private PowerMode_E curPowerMode_E = PowerMode_E._01_ON;


        /// <summary>
        /// Poll period for Timer_Rotate_Tick. SetAutomatic applies it just before it starts the
        /// timer.
        /// </summary>
        private const long RotateIntervalMilliseconds = 4000L;
        private const string RotateTimerName = "timer_Rotate";
        /// <summary>
        /// Idle time recorded at the end of the last power tick that ran to completion. While in
        /// standby, the early-return test measures how much idle time has built up since this
        /// value.
        /// </summary>
        private long lWithoutOperateTimeSave;
        /// <summary>
        /// Created with the default interval. SetAutomatic overwrites it with
        /// RotateIntervalMilliseconds before each start.
        /// </summary>
        public Timer AutomaticTimer = new Timer();
        /// <summary>
        /// Last orientation code (1 to 4) that Timer_Rotate_Tick applied. The initial 0 means the
        /// first valid reading is always applied.
        /// </summary>
        private int iPreValue = 0;

        // DDC-CI调用接口初始化
        // 获取显示器设备信息
        public DisplaysContext(CommonContext commonContext, ILogger<DisplaysContext> logger)
        {
            _commonContext = commonContext;
            _logger = logger;
            // The saved display name is read first so DisplayDDCInit can prefer it. DisplayInit
            // depends on G_CurDisplayName and G_bSupportDDCCICommand, which are set only after
            // DisplayDDCInit has run.
            DisplayDDCInit(LoadDisplayNameByXml());
            DisplayInit();
            EventInit();
        }

        /// <summary>
        /// Enumerates the monitors and selects one. The helper returns its own current index and
        /// name, and a preferred name replaces them only if it appears in the list. For example,
        /// with list ["A","B"] and displayName "B" the index becomes 1, while a null name or an
        /// unknown "C" keeps the helper's choice.
        /// </summary>
        private void DisplayDDCInit(string displayName = null)
        {
            // 获取多屏接口文件
            DDCHelperAPI.DDCCIHelperIni_CS();
            // 获取监视器显示器设备名称列表，如"DELL U3818DW"
            G_DisplayIDIndex = DDCHelperAPI.EnumDisplayIDIni_CS(ref G_aListDisplayName, ref G_CurDisplayName);
            // IndexOf returns the first match, so if two monitors report the same name the first
            // one is selected.
            if (!string.IsNullOrEmpty(displayName) && G_aListDisplayName.Contains(displayName))
            {
                G_CurDisplayName = displayName;
                G_DisplayIDIndex = G_aListDisplayName.IndexOf(displayName);
            }
            // 获取DDC-CI支持值
            G_bSupportDDCCICommand = DDCHelperAPI.DDCSupportJudge_CS(G_DisplayIDIndex);

            // Serial number and capability-string queries are only sent to monitors that passed
            // the DDC/CI support test. CheckSupport calls in LoadDisplayConfig rely on the
            // capabilities gathered here.
            if (G_bSupportDDCCICommand)
            {
                // 获取监视器厂商序列号
                DDCHelperAPI.MonitorGetFactorySN_CS(G_DisplayIDIndex, 20, 32);
                // 获取监视器支持命令列表
                bResult = DDCHelperAPI.EnumMonitorCapabilitesStr_CS(G_DisplayIDIndex);
            }

            // 获取当前显示器的界面编号
            DDCHelperAPI.dicDisplayAndDeviceName.TryGetValue(G_CurDisplayName, out sDeviceName);
            // 获取显示器当前分辨率和刷新率
            CWinSysDisplay.getCurDisplaySetting(ref CWinSysDisplay.CCurDisplaySetting_c, sDeviceName);
        }

        /// <summary>
        /// Fills a fresh DisplayConfig from the saved XML and returns only its DisplayName. An
        /// empty or missing name makes DisplayDDCInit keep the enumerated monitor.
        /// </summary>
        private string LoadDisplayNameByXml()
        {
            DisplayConfig displayConfig = new DisplayConfig();
            _commonContext.LoadXML(ref displayConfig);
            return displayConfig.DisplayName;
        }

        /// <summary>
        /// Reuses a Display from the list whose name matches, otherwise builds, loads, snapshots,
        /// stores and saves a new one. The constructor, fnSwitchDisplay and DisplayRescan call it
        /// with an empty list, so on those paths a new Display is built.
        /// </summary>
        private void DisplayInit() 
        {
            var display = displays.Where(d => d.displayConfig.DisplayName.Equals(G_CurDisplayName)).FirstOrDefault();
            if (display != null)
            {
                curDisplay = display;
            }
            else
            {
                curDisplay = new Display();
                // The name and support flag must be set before LoadDisplayConfig, which reads the
                // flag to decide whether to query VCP values.
                curDisplay.displayConfig.DisplayName = G_CurDisplayName;
                curDisplay.displayConfig.displayInfo.G_bSupportDDCCICommand = G_bSupportDDCCICommand;
                LoadDisplayConfig(curDisplay);
                // The snapshot is taken right after loading, before any setter changes the config,
                // so displayConfigBack holds the values read from the monitor.
                curDisplay.displayConfigBack = _commonContext.DeepCopy(curDisplay.displayConfig);
                displays.Add(curDisplay);
                // Saving here stores DisplayName, which LoadDisplayNameByXml reads as the
                // preferred monitor on the next construction.
                _commonContext.SaveXML(curDisplay.displayConfig);
            }
        }

        /// <summary>
        /// Fills display.displaySupport flags and lists and display.displayConfig values. A non-DDC
        /// monitor gets EDID data, the current resolution, the resolution list and the OS
        /// orientation. A DDC monitor also gets each VCP feature that passes its capability check,
        /// read from the device.
        /// </summary>
        private void LoadDisplayConfig(Display display)
        {
            // 读取当前显示器支持的分辨率
            display.displaySupport.G_aListDisplayName = G_aListDisplayName;
            // Copies EDID fields whose names match DisplayInfo properties. That data comes from
            // the helper's static struct, filled during DisplayDDCInit.
            MapStruct(display.displayConfig.displayInfo, DDCHelperAPI.stMonitorEDIDInfo_t);
            // 获取当前显示器的分辨率和刷新率
            display.displayConfig.pictureConfig.curResolution = CWinSysDisplay.CCurDisplaySetting_c.curResolutionDisplayFrequency;
            // Resolution and orientation come from CWinSysDisplay.CCurDisplaySetting_c, which in
            // this class is refreshed only by DisplayDDCInit.
            display.displaySupport.ResolutionSupportList = CWinSysDisplay.getAllDisplaySetting(sDeviceName).ToList();
            if (!display.displayConfig.displayInfo.G_bSupportDDCCICommand)
            {
                display.displayConfig.setupConfig.curOrientation = CWinSysDisplay.CCurDisplaySetting_c.curOrientation;
                return;
            }

            // outvalue is passed by ref to every read. The values stored in the config are the
            // helpers' return values.
            int outvalue = 0;
            int retvalue;

            // 获取当前显示器的图片格式支持列表
            if (_commonContext.CheckSupportAndGet<PictureFormat_E>(eVCPOpCode_E._0x86_DisplayScaling, ref display.displaySupport.PictureFormatSupportList))
            {
                display.displaySupport.PictureFormat = true;
                // 获取当前显示器的图片格式
                retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x86_DisplayScaling, ref outvalue);
                // The raw VCP code becomes an enum member name through GetEnumName, so the config
                // keeps a name, not a number.
                display.displayConfig.pictureConfig.PictureFormat = _commonContext.GetEnumName(typeof(PictureFormat_E), retvalue);
            }
            // 获取当前显示器的亮度支持值
            if (_commonContext.CheckSupport(eVCPOpCode_E._0x10_BrightnessSet))
            {
                display.displaySupport.Brightness = true;
                display.displayConfig.pictureConfig.Brightness = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x10_BrightnessSet, ref outvalue);
            }
            // 获取当前显示器对比度支持值
            if (_commonContext.CheckSupport(eVCPOpCode_E._0x12_ContrastSet))
            {
                display.displaySupport.Contrast = true;
                display.displayConfig.pictureConfig.Contrast = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x12_ContrastSet, ref outvalue);
            }
            // 获取当前显示器的分辨率提醒支持值
            if (_commonContext.CheckSupport(eVCPOpCode_E._0xE9_DisplayResolutionNotifierSet))
            {
                display.displaySupport.ResolutionNotifier = true;
                display.displayConfig.pictureConfig.ResolutionNotifier = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xE9_DisplayResolutionNotifierSet, ref outvalue) == (int)ResolutionNotifier_E.ResolutionNotifier__On;
            }
            // 获取当前显示器RGB亮度支持值
            display.displayConfig.colorConfig.Red = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x16_VideoGainRedSet, ref outvalue);
            display.displayConfig.colorConfig.Green = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x18_VideoGainGreenSet, ref outvalue);
            display.displayConfig.colorConfig.Blue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x1A_VideoGainBlueSet, ref outvalue);
            // 获取当前显示器的色彩模板
            if (_commonContext.CheckSupportAndGet<Color_E>(eVCPOpCode_E._0x14_ColorSetting_SelectColorPresetSet, ref display.displaySupport.ColorTemplateSupportList))
            {
                display.displaySupport.ColorTemplate = true;
                retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x14_ColorSetting_SelectColorPresetSet, ref outvalue);
                display.displayConfig.colorConfig.ColorTemplate = _commonContext.GetEnumName(typeof(Color_E), retvalue);
            }
            // 获取当前显示器的Gamma
            if (_commonContext.CheckSupportAndGet<Gamma_E>(eVCPOpCode_E._0x72_GammaSet, ref display.displaySupport.GammaSupportList))
            {
                display.displaySupport.Gamma = true;
                retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x72_GammaSet, ref outvalue);
                display.displayConfig.colorConfig.Gamma = _commonContext.GetEnumName(typeof(Gamma_E), retvalue);
            }
            // 获取当前显示器的音量支持值
            if (_commonContext.CheckSupport(eVCPOpCode_E._0x62_AudioSpeakerVolumeSet))
            {
                display.displaySupport.Volume = true;
                display.displayConfig.setupConfig.Volume = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x62_AudioSpeakerVolumeSet, ref outvalue);
            }
            // 获取当前显示器的输入信号
            retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x60_SetInputSelect, ref outvalue);
            // VGA clock, phase and positions are read only when the current input reports VGA or
            // VGA2. For other inputs the VGA flag and values stay unchanged.
            if (retvalue == (int)InputSelect_E._01_VGA || retvalue == (int)InputSelect_E._02_VGA2)
            {
                display.displaySupport.VGA = true;
                display.displayConfig.setupConfig.vga.Clock = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x0E_ClockSet, ref outvalue);
                display.displayConfig.setupConfig.vga.Phase = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x3E_Phase, ref outvalue);
                display.displayConfig.setupConfig.vga.HPosition = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x20_HPositionSet, ref outvalue);
                display.displayConfig.setupConfig.vga.VPosition = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x30_VPositionSet, ref outvalue);
            }
            // 获取当前显示器的旋转角度
            retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xAA_ScreenOrientation, ref outvalue);
            // Codes 1 to 4 are the orientation codes that Timer_Rotate_Tick maps to 0°, 90°, 180°
            // and 270°. Any other reply leaves AutoOrientation unset, while curOrientation still
            // comes from the OS.
            if (retvalue == 1 || retvalue == 2 || retvalue == 3 || retvalue == 4)
            {
                display.displaySupport.AutoOrientation = true;
            }
            display.displayConfig.setupConfig.curOrientation = CWinSysDisplay.CCurDisplaySetting_c.curOrientation;

            // 获取当前显示器的OSD语言支持列表
            if (_commonContext.CheckSupportAndGet<Language_E>(eVCPOpCode_E._0xCC_OSDLanguage, ref display.displaySupport.LanguageSupportList))
            {
                // The language list is filled by CheckSupportAndGet, and the current language is
                // stored as an enum member name.
                retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xCC_OSDLanguage, ref outvalue);
                display.displayConfig.setupConfig.Language = _commonContext.GetEnumName(typeof(Language_E), retvalue);

            }
        }

        // 事件初始化
        private void EventInit()
        {
            // 监控显示器电源模式定时器
            timer.Elapsed += new ElapsedEventHandler(TimerPower_Tick);
            // EventInit runs only from the constructor, so switches and rescans never attach the
            // handlers twice. AutoReset makes both timers repeat, but neither is started here.
            timer.AutoReset = true;
            // 监控显示器定时旋转计时器
            AutomaticTimer.Elapsed += new ElapsedEventHandler(Timer_Rotate_Tick);
            AutomaticTimer.AutoReset = true;
        }

        // 获取当前设备的详细信息
        // 2、4、9、11、12、13、14、15、18、19、20、28、30、31
        // 第1章：纪录显示设备的基本信息
        public void MapStruct(DisplayInfo displayInfo, stMonitorEDIDInfo_T stMonitorEDIDInfo_t)
        {
            // 使用反射遍历对象赋值
            foreach (var displayInfoPropertyInfo in displayInfo.GetType().GetProperties())
            {
                foreach (var fieldInfo in stMonitorEDIDInfo_t.GetType().GetFields())
                {
                    if (displayInfoPropertyInfo.Name.Equals(fieldInfo.Name))
                    {
                        displayInfoPropertyInfo.SetValue(displayInfo, fieldInfo.GetValue(stMonitorEDIDInfo_t));
                    }
                }
            }
        }

        // 2、图片-设置-亮度
        // 第3章：亮度的设置与读取
        public void SetBrightness(int iBrightValue)
        {
            // This skip-update-send pattern is shared by the integer setters: an unchanged value
            // sends nothing, and the cache changes before the VCP write, whose return value is not
            // examined.
            if (iBrightValue == curDisplay.displayConfig.pictureConfig.Brightness) return;
            curDisplay.displayConfig.pictureConfig.Brightness = iBrightValue;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x10_BrightnessSet, iBrightValue);
        }

        // 2、图像-设置-图像格式
        // 第42章：图像格式的设置和读取
        public void SetPictureFormat(string stPictureFormat)
        {
            // The early comparison is against the short name kept in the cache. CheckParam can
            // replace the string through ref before the rest runs.
            if (stPictureFormat == curDisplay.displayConfig.pictureConfig.PictureFormat) return;
            if (!_commonContext.CheckParam<PictureFormat_E>(ref stPictureFormat)) return;
            // After CheckParam, the string must be a full enum member name containing "__". The
            // cache keeps the second segment, while Enum.Parse uses the whole name. For a member
            // "P__Q", the cache gets "Q" and the monitor gets P__Q's integer.
            curDisplay.displayConfig.pictureConfig.PictureFormat = stPictureFormat.Split("__")[1];
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x86_DisplayScaling, (int)Enum.Parse(typeof(PictureFormat_E), stPictureFormat));
        }

        // 2、图片-设置-对比度
        // 第3章：对比度的设置与读取
        public void SetContrast(int iContrast)
        {
            if (iContrast == curDisplay.displayConfig.pictureConfig.Contrast) return;
            curDisplay.displayConfig.pictureConfig.Contrast = iContrast;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x12_ContrastSet, iContrast);
        }

        // 2、图片-高级设置-分辨率提醒
        // 第3章：分辨率提醒的设置与读取
        public void SetResolutionNotifier(bool bResolutionNotifier)
        {
            // No equality check here, so every call sends the On or Off code even if the cache
            // already matches.
            if (bResolutionNotifier)
            {
                curDisplay.displayConfig.pictureConfig.ResolutionNotifier = true;
                DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xE9_DisplayResolutionNotifierSet, (int)ResolutionNotifier_E.ResolutionNotifier__On);
            }
            else
            {
                curDisplay.displayConfig.pictureConfig.ResolutionNotifier = false;
                DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xE9_DisplayResolutionNotifierSet, (int)ResolutionNotifier_E.ResolutionNotifier__Off);
            }
        }

        // 2、图片-高级设置-分辨率
        // 第5章：分辨率和刷新率的设置与读取
        public void SetDisplayResolution(string sDisplayResolution)
        {
            if (sDisplayResolution == curDisplay.displayConfig.pictureConfig.curResolution) return;
            curDisplay.displayConfig.pictureConfig.curResolution = sDisplayResolution;
            // Resolution goes through the OS display settings for sDeviceName, not DDC/CI, so it
            // also works on monitors without DDC/CI support.
            CWinSysDisplay.ChangeScreenDisplaySetting(sDisplayResolution, sDeviceName);
        }

        // 2、色彩设置-色彩模板
        // 第42章：图像格式的设置和读取
        public void SetDisplayColorTemplate(string stColorTemplate)
        {
            if (stColorTemplate == curDisplay.displayConfig.colorConfig.ColorTemplate) return;
            // Accepts either a full Color_E member name or the part after "__". Members are
            // searched in declaration order and the first match is used. For a member "c__Warm",
            // both "c__Warm" and "Warm" select it.
            var enums = from n in Enum.GetNames(typeof(Color_E))
                        where n == stColorTemplate || n.EndsWith("__" + stColorTemplate)
                        select n;
            // An argument that matches no member returns without touching the cache or the
            // monitor.
            if (!(enums.FirstOrDefault() is string enumValue)) return;
            // The cache keeps the argument exactly as given, so it may hold a full name or just
            // the suffix. That changes how the next early comparison behaves.
            curDisplay.displayConfig.colorConfig.ColorTemplate = stColorTemplate;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x14_ColorSetting_SelectColorPresetSet, (int)Enum.Parse(typeof(Color_E), enumValue));
        }

        // 2、色彩设置-亮度调整-红色
        // 第3章：Red Video gain设置与读取
        public void SetColorR(int iRed)
        {
            if (iRed == curDisplay.displayConfig.colorConfig.Red) return;
            curDisplay.displayConfig.colorConfig.Red = iRed;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x16_VideoGainRedSet, iRed);
        }
        // 2、色彩设置-亮度调整-绿色
        // 第3章：Green Video gain设置与读取
        public void SetColorG(int iGreen)
        {
            if (iGreen == curDisplay.displayConfig.colorConfig.Green) return;
            curDisplay.displayConfig.colorConfig.Green = iGreen;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x18_VideoGainGreenSet, iGreen);
        }
        // 2、色彩设置-亮度调整-蓝色
        // 第3章：Blue Video gain设置与读取
        public void SetColorB(int iBlue)
        {
            if (iBlue == curDisplay.displayConfig.colorConfig.Blue) return;
            curDisplay.displayConfig.colorConfig.Blue = iBlue;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x1A_VideoGainBlueSet, iBlue);
        }

        // 2、色彩设置-Gamma
        // 第47章：Gamma的设置和读取
        public void SetDisplayGamma(string stDisplayGamma)
        {
            if (stDisplayGamma == curDisplay.displayConfig.colorConfig.Gamma) return;
            if (!_commonContext.CheckParam<Gamma_E>(ref stDisplayGamma)) return;
            // Same handling as SetPictureFormat: the cache gets the segment after "__", and
            // Enum.Parse uses the full name left by CheckParam.
            curDisplay.displayConfig.colorConfig.Gamma = stDisplayGamma.Split("__")[1];
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x72_GammaSet, (int)Enum.Parse(typeof(Gamma_E), stDisplayGamma));
        }

        /// <summary>
        /// Runs every 2 s on a System.Timers thread while TimerPowerStateDeal keeps the timer
        /// enabled. It first updates the inferred power state, then checks the weekly power-off
        /// time, then the idle timers. Idle values are in milliseconds, and the minute settings are
        /// converted before comparison.
        /// </summary>
        public void TimerPower_Tick(object sender, EventArgs e)
        {
            long withoutOperateTime = CWinSysWithoutOperate.GetLastInputTime();
            // Input within the last 3000 ms means the user is active, so the state returns to ON
            // and the standby checks can trigger again.
            if (withoutOperateTime < 3000L)
            {
                curPowerMode_E = PowerMode_E._01_ON;
            }
            // While in standby, the rest of the tick is skipped until idle time grows by more than
            // IdleTimer minutes past the saved value. With IdleTimer 5 and a save of 600000 ms, an
            // idle time of 800000 returns, while 900001 continues. Returning also leaves the saved
            // value unchanged.
            if (curPowerMode_E == PowerMode_E._05_StandBy && withoutOperateTime - lWithoutOperateTimeSave <= CTimeConversion.iMinuteToMillisecond(curDisplay.displayConfig.powerConfig.IdleTimer))
                return;

            // 检测定时开关机
            if (curDisplay.displayConfig.powerConfig.PowerScheduleCheck)
            {
                // ToShortTimeString is culture-formatted and has minute resolution, so
                // PowerOffTime must use the same format. The match holds for about 30 ticks in
                // that minute, and the StandBy check stops the command from repeating.
                string time = DateTime.Now.ToShortTimeString();
                if (time.Equals(curDisplay.displayConfig.powerConfig.PowerOffTime))
                {
                    // DayOfWeek.ToString gives the English day name, which must equal a bool
                    // property of powerConfig for the day flag to be found.
                    string week = System.DateTime.Now.DayOfWeek.ToString();
                    PropertyInfo[] properties = curDisplay.displayConfig.powerConfig.GetType().GetProperties();
                    foreach (var p in properties)
                    {
                        if (p.Name.Equals(week))
                        {
                            var result = p.GetValue(curDisplay.displayConfig.powerConfig, null);
                            if (!((bool)result) || curPowerMode_E == PowerMode_E._05_StandBy) break;
                            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xD6_PowerModeSet, (int)PowerMode_E._05_StandBy);
                            curPowerMode_E = PowerMode_E._05_StandBy;
                            break;
                        }
                    }
                }
            }

            // 若在设定时间段内无计算机无操作则自动开关机
            if (curDisplay.displayConfig.powerConfig.PowerSavingCheck)
            {
                // With both timers at zero there is nothing to check, and the return also skips
                // saving the idle time.
                if (curDisplay.displayConfig.powerConfig.IdleTimer == 0 && curDisplay.displayConfig.powerConfig.PowerTimer == 0) return;
                // PowerTimer wins over IdleTimer. With PowerTimer 10 and IdleTimer 5, 7 idle
                // minutes take the IdleTimer branch and 11 idle minutes send DDC standby.
                if (curDisplay.displayConfig.powerConfig.PowerTimer > 0 && withoutOperateTime >= CTimeConversion.iMinuteToMillisecond(curDisplay.displayConfig.powerConfig.PowerTimer) && curPowerMode_E != PowerMode_E._05_StandBy)
                {
                    DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xD6_PowerModeSet, (int)PowerMode_E._05_StandBy);
                    curPowerMode_E = PowerMode_E._05_StandBy;
                }
                else if (curDisplay.displayConfig.powerConfig.IdleTimer > 0 && withoutOperateTime >= CTimeConversion.iMinuteToMillisecond(curDisplay.displayConfig.powerConfig.IdleTimer))
                {
                    // The IdleTimer branch changes the display state through the OS for
                    // curDisplay.Handle but leaves curPowerMode_E unchanged, so it repeats on each
                    // tick while the idle condition holds.
                    CSystemLib.User32.CSendMessage.fnDisplayState(curDisplay.Handle, true);
                }
            }
            lWithoutOperateTimeSave = withoutOperateTime;

        }

        /// <summary>
        /// Call after changing PowerScheduleCheck or PowerSavingCheck. The timer runs while either
        /// check is set and stops when both are cleared.
        /// </summary>
        public void TimerPowerStateDeal()
        {
            if (curDisplay.displayConfig.powerConfig.PowerScheduleCheck || curDisplay.displayConfig.powerConfig.PowerSavingCheck)
            {
                if (!timer.Enabled)
                {
                    timer.Enabled = true;
                }
            }
            else
            {
                if (timer.Enabled)
                {
                    timer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets the first powerConfig property, in GetProperties order, whose name appears anywhere
        /// in stWeek, so the argument may carry extra text around the day name. Only one property
        /// changes per call, and nothing changes if no name matches.
        /// </summary>
        public void SetDisplayPowerScheduleWeek(string stWeek, bool bWeekCheck)
        {
            var properties = curDisplay.displayConfig.powerConfig.GetType().GetProperties();
            foreach (var p in properties)
            {
                if (stWeek.Contains(p.Name))
                {
                    p.SetValue(curDisplay.displayConfig.powerConfig, bWeekCheck, null);
                    break;
                }
            }
        }


        // 标准电源模式待机
        public void SetDisplayPowerStandby()
        {
            // OS route, using the display handle. Neither this method nor SetDisplayPowerOff
            // updates curPowerMode_E, so the power timer does not know about the standby they
            // cause.
            CSystemLib.User32.CSendMessage.fnDisplayState(curDisplay.Handle, true);
        }

        // DDC/CI电源模式待机
        public void SetDisplayPowerOff()
        {
            // DDC/CI route: the monitor itself receives VCP power mode StandBy.
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xD6_PowerModeSet, (int)PowerMode_E._05_StandBy);
        }
        // 3、电源-显示器选项
        // 切换显示器
        public void fnSwitchDisplay(string stDisplayName)
        {
            // The index and name are refreshed before the list is cleared and rebuilt. A name not
            // in the enumeration keeps the helper's current monitor. Running timers, iPreValue and
            // AutomaticTimer are not reset, so they continue against the new curDisplay.
            DisplayDDCInit(stDisplayName);
            displays.Clear();
            DisplayInit();
        }

        // 5、设定-语言
        // 第42章：语言的设置和读取
        public void SetDisplayLanguage(string stLanguage)
        {
            if (curDisplay.displayConfig.setupConfig.Language == stLanguage) return;
            if (!_commonContext.CheckParam<Language_E>(ref stLanguage)) return;
            // Same name handling as SetPictureFormat, applied to Language_E.
            curDisplay.displayConfig.setupConfig.Language = stLanguage.Split("__")[1];
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xCC_OSDLanguage, (int)Enum.Parse(typeof(Language_E), stLanguage));
        }

        // 5、声音-静音
        // 第34章：显示器消音使能
        public void SetDisplayAudioMuteOn()
        {
            // Sends the mute command only when the cached flag is off, so a repeated call does
            // nothing.
            if (curDisplay.displayConfig.setupConfig.Mute == false)
            {
                curDisplay.displayConfig.setupConfig.Mute = true;
                DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x8D_AudioMuteSet, CGMenuUICmdVal.Mute_On);
            }
        }

        // 5、声音-静音
        // 第34章：显示器消音使能
        public void SetDisplayAudioMuteOff()
        {
            // Counterpart of SetDisplayAudioMuteOn: it sends unmute only when the cached flag is
            // on.
            if (curDisplay.displayConfig.setupConfig.Mute == true)
            {
                curDisplay.displayConfig.setupConfig.Mute = false;
                DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x8D_AudioMuteSet, CGMenuUICmdVal.Mute_Off);
            }
        }

        // 5、声音-音量
        // 第33章：扬声器音量
        public void SetDisplayAudio(int iDisplayVolume)
        {
            // Same pattern as the other integer setters, applied to VCP speaker volume.
            if (iDisplayVolume == curDisplay.displayConfig.setupConfig.Volume) return;
            curDisplay.displayConfig.setupConfig.Volume = iDisplayVolume;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x62_AudioSpeakerVolumeSet, iDisplayVolume);
        }

        // 5、输入接口-VGA-自动优化
        // 第26章：自动视频校准
        // 对于信号输入类型为VGA的显示器
        public void AutoVGA()
        {
            // 控制命令“自动校准”
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x1E_AutoVGASet, 1);
            // 等待自动校准完成，Sleep6秒
            Thread.Sleep(TimeSpan.FromMilliseconds(6000));

            // 自动优化后，获取设置框，把系统获取的设定值显示出来
            int outvalue = 0;
            // Thread.Sleep blocks the calling thread for the 6 s before this point. The four VGA
            // values are then read back so the cache matches what the monitor chose.
            curDisplay.displayConfig.setupConfig.vga.Clock = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x0E_ClockSet, ref outvalue);
            curDisplay.displayConfig.setupConfig.vga.Phase = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x3E_Phase, ref outvalue);
            curDisplay.displayConfig.setupConfig.vga.HPosition = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x20_HPositionSet, ref outvalue);
            curDisplay.displayConfig.setupConfig.vga.VPosition = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x30_VPositionSet, ref outvalue);
        }

        // 5、输入接口-VGA-时钟
        // 第19章：时钟的设置和读取
        // 对于信号输入类型为VGA的显示器
        public void SetDisplayVGAClock(int iDisplayVGAClock)
        {
            // Same pattern as the other integer setters. The value is sent even if the current
            // input is not VGA.
            if (iDisplayVGAClock == curDisplay.displayConfig.setupConfig.vga.Clock) return;
            curDisplay.displayConfig.setupConfig.vga.Clock = iDisplayVGAClock;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x0E_ClockSet, iDisplayVGAClock);
        }

        // 5、输入接口-VGA-相位
        // 第44章：相位的设置和读取
        // 对于信号输入类型为VGA的显示器
        public void SetDisplayVGAPhase(int iDisplayVGAPhase)
        {
            if (iDisplayVGAPhase == curDisplay.displayConfig.setupConfig.vga.Phase) return;
            curDisplay.displayConfig.setupConfig.vga.Phase = iDisplayVGAPhase;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x3E_Phase, iDisplayVGAPhase);
        }

        // 5、输入接口-VGA-水平位置
        // 第20章：水平位置的设置和读取
        // 对于信号输入类型为VGA的显示器
        public void SetDisplayVGAHPosition(int iDisplayVGAHPosition)
        {
            if (iDisplayVGAHPosition == curDisplay.displayConfig.setupConfig.vga.HPosition) return;
            curDisplay.displayConfig.setupConfig.vga.HPosition = iDisplayVGAHPosition;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x20_HPositionSet, iDisplayVGAHPosition);
        }

        // 5、输入接口-VGA-垂直位置
        // 第30章：垂直位置的设置和读取
        // 对于信号输入类型为VGA的显示器
        public void SetDisplayVGAVPosition(int iDisplayVGAVPosition)
        {
            if (iDisplayVGAVPosition == curDisplay.displayConfig.setupConfig.vga.VPosition) return;
            curDisplay.displayConfig.setupConfig.vga.VPosition = iDisplayVGAVPosition;
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x30_VPositionSet, iDisplayVGAVPosition);
        }

        // 7、角度
        // 这里应该没有DDC-CI指令，只能用系统调用
        public void SetDisplayRotate(string sDegree)
        {
            // The degree string goes straight to the OS orientation call. It uses the same "0°" to
            // "270°" forms that Timer_Rotate_Tick writes. iPreValue is not changed, so polling
            // overrides this only after the monitor's reading changes.
            if (sDegree == curDisplay.displayConfig.setupConfig.curOrientation) return;
            curDisplay.displayConfig.setupConfig.curOrientation = sDegree;
            CWinSysDisplay.setOrientation(sDegree, sDeviceName);
        }

        // 监控显示器旋转方向的定时器
        private void Timer_Rotate_Tick(object sender, EventArgs e)
        {
            // Polls VCP 0xAA and applies a change only when the code differs from the last applied
            // one. With iPreValue 1 and a reading of 2, it sets "90°", calls setOrientation and
            // stores 2, and the next reading of 2 returns early. Codes outside 1 to 4 are ignored,
            // and iPreValue is kept.
            int outvalue = 0;
            var retvalue = DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0xAA_ScreenOrientation, ref outvalue);
            _logger.LogDebug("retvalue = " + retvalue);
            if (iPreValue == retvalue)
                return;
            if (retvalue == 1 || retvalue == 2 || retvalue == 3 || retvalue == 4)
            {
                switch (retvalue)
                {
                    case 1:
                        curDisplay.displayConfig.setupConfig.curOrientation = "0°";
                        break;
                    case 2:
                        curDisplay.displayConfig.setupConfig.curOrientation = "90°";
                        break;
                    case 3:
                        curDisplay.displayConfig.setupConfig.curOrientation = "180°";
                        break;
                    case 4:
                        curDisplay.displayConfig.setupConfig.curOrientation = "270°";
                        break;
                }
                CWinSysDisplay.setOrientation(curDisplay.displayConfig.setupConfig.curOrientation, sDeviceName);
                iPreValue = retvalue;
            }
        }

        // 7、设置自动旋转
        public void SetAutomatic(bool bAutomatic)
        {
            // The Automatic flag is stored even when the timer state does not change. The interval
            // is set before enabling, and Start after Enabled = true has no further effect.
            curDisplay.displayConfig.setupConfig.Automatic = bAutomatic;
            if (bAutomatic)
            {
                if (!AutomaticTimer.Enabled)
                {
                    AutomaticTimer.Interval = RotateIntervalMilliseconds;
                    AutomaticTimer.Enabled = true;
                    AutomaticTimer.Start();
                    _logger.LogDebug(RotateTimerName + " = Enable");
                }
            }
            else
            {
                // Disabling always stops the timer, even if it was not running.
                AutomaticTimer.Enabled = false;
                AutomaticTimer.Stop();
            }
        }

        // 9、技术支持-重新扫描
        // 重新扫描显示器设备，不同的操作系统实现的接口可能不同
        public void DisplayRescan()
        {
            // Like fnSwitchDisplay, but it passes the current name, so the same monitor stays
            // selected after re-enumeration if it is still present.
            DisplayDDCInit(G_CurDisplayName);
            displays.Clear();
            DisplayInit();
        }

        // 9、技术支持-恢复出厂设置
        // 第11章，控制命令==>恢复出厂设置（decide factory defaults。 capabilities类别：all）
        public void RestoreFactoryDefaults()
        {
            // 设置
            DDCHelperAPI.setStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x04_RestoreFactoryDefaults, 1);
            // 需要时间较长
            Thread.Sleep(TimeSpan.FromMilliseconds(8000));

            // The reset runs while the calling thread sleeps 8 s. The read-back result is
            // discarded. LoadDisplayConfig then refills the existing curDisplay, without a new
            // displayConfigBack snapshot or an XML save.
            int outvalue = 0;
            // 读取
            DDCHelperAPI.getStandardDDCCIValue_CS(G_DisplayIDIndex, eVCPOpCode_E._0x04_RestoreFactoryDefaults, ref outvalue);
            LoadDisplayConfig(curDisplay);
        }
    }
}
