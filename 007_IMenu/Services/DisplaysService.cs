/*
 * Turns client requests into calls on DisplaysContext for the current display. Most setters
 * forward their value directly. Brightness, contrast and the three color channels go through
 * FrequentSet instead, which collapses a burst of values into one background worker per setting.
 * Reset methods reapply values saved in displayConfigBack, and the getters return the current
 * display's config, or JSON strings of its info and support.
 */
using I_Menu.Data;
using I_Menu.Entities.DevicesSupport;
using I_Menu.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace I_Menu.Services
{
    public class DisplaysService : IDisplayService
    {
        private readonly DisplaysContext _displaysContext;
        /// <summary>
        /// Holds a key while a FrequentSet worker for that setting runs; TryAdd on this dictionary
        /// is what keeps a second worker from starting.
        /// </summary>
        public ConcurrentDictionary<string, bool> dicSetRunning = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Latest requested value per setting name. Callers overwrite it before calling
        /// FrequentSet, so a running worker picks up the newest target.
        /// </summary>
        public ConcurrentDictionary<string, int> TempValues = new ConcurrentDictionary<string, int>();


        public DisplaysService(DisplaysContext displaysContext)
        {
            _displaysContext = displaysContext;
        }

        public void SetPictureFormat(string stPictureFormat)
        {
            _displaysContext.SetPictureFormat(stPictureFormat);
        }

        /// <summary>
        /// Example: slider values 10, 20 and 30 arrive quickly. The first call starts a worker that
        /// writes 10, the next two only overwrite TempValues, and the worker keeps writing until
        /// the read-back brightness equals 30.
        /// </summary>
        public void SetBrightness(int iBrightness)
        {
            TempValues["Brightness"] = iBrightness;
            FrequentSet("Brightness", _displaysContext.SetBrightness, () => _displaysContext.curDisplay.displayConfig.pictureConfig.Brightness);

        }

        public void SetContrast(int iContrast)
        {
            TempValues["Contrast"] = iContrast;
            FrequentSet("Contrast", _displaysContext.SetContrast, () => _displaysContext.curDisplay.displayConfig.pictureConfig.Contrast);
        }

        public void SetResolutionNotifier(bool bResolutionNotifier)
        {
            _displaysContext.SetResolutionNotifier(bResolutionNotifier);
        }

        public void SetResolution(string stResolution)
        {
            _displaysContext.SetDisplayResolution(stResolution);
        }

        public void SetRed(int iRed)
        {
            TempValues["Red"] = iRed;
            FrequentSet("Red", _displaysContext.SetColorR, () => _displaysContext.curDisplay.displayConfig.colorConfig.Red);
        }

        public void SetGreen(int iGreen)
        {
            TempValues["Green"] = iGreen;
            FrequentSet("Green", _displaysContext.SetColorG, () => _displaysContext.curDisplay.displayConfig.colorConfig.Green);
        }

        public void SetBlue(int iBlue)
        {
            TempValues["Blue"] = iBlue;
            FrequentSet("Blue", _displaysContext.SetColorB, () => _displaysContext.curDisplay.displayConfig.colorConfig.Blue);
        }

        public void SetColorTemplate(string stColorTemplate)
        {
            _displaysContext.SetDisplayColorTemplate(stColorTemplate);
        }

        public void SetGamma(string stGamma)
        {
            _displaysContext.SetDisplayGamma(stGamma);
        }

        public void ResetRGB()
        {
            // Reads displayConfigBack, which Display starts as null, so it must be filled before
            // any Reset method runs. The three channels are written in turn, directly rather than
            // through FrequentSet.
            _displaysContext.SetColorR(_displaysContext.curDisplay.displayConfigBack.colorConfig.Red);
            _displaysContext.SetColorG(_displaysContext.curDisplay.displayConfigBack.colorConfig.Green);
            _displaysContext.SetColorB(_displaysContext.curDisplay.displayConfigBack.colorConfig.Blue);
        }

        public void SetDisplayPowerSaving()
        {
            // Toggles rather than sets, since the request carries no value; two calls restore the
            // starting state, and TimerPowerStateDeal then acts on the new flag.
            _displaysContext.curDisplay.displayConfig.powerConfig.PowerSavingCheck = !_displaysContext.curDisplay.displayConfig.powerConfig.PowerSavingCheck;
            _displaysContext.TimerPowerStateDeal();
        }

        public void SetDisplayPowerSchedule()
        {
            _displaysContext.curDisplay.displayConfig.powerConfig.PowerScheduleCheck = !_displaysContext.curDisplay.displayConfig.powerConfig.PowerScheduleCheck;
            _displaysContext.TimerPowerStateDeal();
        }

        /// <summary>
        /// Only stored in the config; no device call is made here.
        /// </summary>
        public void SetDisplayPowerIdleTimer(int iIdleTimer)
        {
            _displaysContext.curDisplay.displayConfig.powerConfig.IdleTimer = iIdleTimer;
        }

        public void SetDisplayPowerTimer(int iPowerTimer)
        {
            _displaysContext.curDisplay.displayConfig.powerConfig.PowerTimer = iPowerTimer;
        }

        public void SetDisplayPowerOffTime(string stPowerOffTime) {
            _displaysContext.curDisplay.displayConfig.powerConfig.PowerOffTime = stPowerOffTime;
        }

        public void SetDisplayPowerOff() {
            _displaysContext.SetDisplayPowerOff();
        }

        public void SetDisplayPowerStandby()
        {
            _displaysContext.SetDisplayPowerStandby();
        }

        public void SetDisplayPowerScheduleWeek(string stWeek, bool bWeekCheck)
        {
            _displaysContext.SetDisplayPowerScheduleWeek(stWeek, bWeekCheck);
        }

        /// <summary>
        /// True mutes and false unmutes; the volume level is not changed here.
        /// </summary>
        public void SetMute(bool bMute)
        {
            if (bMute)
            {
                _displaysContext.SetDisplayAudioMuteOn();
                return;
            }
            _displaysContext.SetDisplayAudioMuteOff();
        }

        public void SetVolume(int iVolume)
        {
            _displaysContext.SetDisplayAudio(iVolume);
        }

        public void SetMonitor(string MonitorName)
        {
            // Same context call as SwitchDisplay; each name passes DevicesHub's broadcast check,
            // SetMonitor by exact match and SwitchDisplay by containing "Switch".
            _displaysContext.fnSwitchDisplay(MonitorName);
        }

        public void SetAutomatic(bool bAutomatic)
        {
            _displaysContext.SetAutomatic(bAutomatic);
        }

        public void AutoVGA()
        {
            _displaysContext.AutoVGA();
        }

        public void SetClock(int iClock)
        {
            _displaysContext.SetDisplayVGAClock(iClock);
        }

        public void SetHPosition(int iHPosition)
        {
            _displaysContext.SetDisplayVGAHPosition(iHPosition);
        }

        public void SetVPosition(int iVPosition)
        {
            _displaysContext.SetDisplayVGAVPosition(iVPosition);
        }

        public void SetPhase(int iPhase)
        {
            _displaysContext.SetDisplayVGAPhase(iPhase);
        }

        public void ResetPhase()
        {
            _displaysContext.SetDisplayVGAPhase(_displaysContext.curDisplay.displayConfigBack.setupConfig.vga.Phase);
        }

        public void ResetClock()
        {
            _displaysContext.SetDisplayVGAClock(_displaysContext.curDisplay.displayConfigBack.setupConfig.vga.Clock);
        }

        public void ResetHPosition()
        {
            _displaysContext.SetDisplayVGAHPosition(_displaysContext.curDisplay.displayConfigBack.setupConfig.vga.HPosition);
        }

        public void ResetVPosition()
        {
            _displaysContext.SetDisplayVGAVPosition(_displaysContext.curDisplay.displayConfigBack.setupConfig.vga.VPosition);
        }

        public void SetOrientation(string stOrientation)
        {
            _displaysContext.SetDisplayRotate(stOrientation);
        }

        public void SetLanguage(string stLanguage)
        {
            _displaysContext.SetDisplayLanguage(stLanguage);
        }

        public void Reset()
        {
            _displaysContext.RestoreFactoryDefaults();
        }

        public void SwitchDisplay(string stDisplayName)
        {
            _displaysContext.fnSwitchDisplay(stDisplayName);
        }

        public void Rescan()
        {
            _displaysContext.DisplayRescan();
        }

        public int GetDisplayIDIndex()
        {
            return _displaysContext.G_DisplayIDIndex;
        }

        public I_Menu.Entities.DevicesConfig.DisplayConfig.DisplayConfig GetDisplayConfig()
        {
            // Returns the live object, not a copy, so a caller that changes it changes the current
            // display's settings.
            return _displaysContext.curDisplay.displayConfig;
        }

        public string GetDisplayInfo()
        {
            return JsonConvert.SerializeObject(_displaysContext.curDisplay.displayConfig.displayInfo);
        }

        /// <summary>
        /// Returns a JSON string, unlike GetDisplayConfig, which returns the object itself.
        /// </summary>
        public string GetDisplaySupport()
        {
            return JsonConvert.SerializeObject(_displaysContext.curDisplay.displaySupport);
        }


        /// <summary>
        /// Applies the latest TempValues entry for sValueName on a thread-pool task. If a worker
        /// for that name is already running, the call adds nothing beyond the TempValues update its
        /// caller made. The worker writes once, repeats the write while getAction differs from the
        /// latest target, then releases the name. This relies on setAction updating what getAction
        /// reads; if the read-back never equals the target, the loop keeps writing.
        /// </summary>
        public void FrequentSet(string sValueName, Action<int> setAction, Func<int> getAction)
        {
            if (dicSetRunning.TryAdd(sValueName, true))
            {
                Task.Run(() =>
                {
                    setAction(TempValues[sValueName]);
                    while (TempValues[sValueName] != getAction())
                    {
                        setAction(TempValues[sValueName]);
                    }
                    dicSetRunning.TryRemove(sValueName, out _);
                });
            }
        }
    }
}
