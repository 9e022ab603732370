/*
 * Declares the display-control operations a service offers: setters taking integers for numeric
 * values such as levels and positions, strings for named modes, and booleans for toggles, plus
 * reset and rescan actions. Every member returns void, so callers must read any resulting state
 * some other way.
 */
using CSDDCHelperLib;
using System;

namespace I_Menu.Interfaces
{
    public interface IDisplayService
    {
        void SetPictureFormat(String stPictureFormat);

        void SetBrightness(int iBrightness);

        void SetContrast(int iContrast);
        void SetResolutionNotifier(Boolean bResolutionNotifier);

        void SetResolution(String stResolution);

        void SetColorTemplate(String stColorTemplate);

        void SetRed(int iRed);

        void SetGreen(int iGreen);
        void SetBlue(int iBlue);

        void SetGamma(String stGamma);

        void ResetRGB();

        void Reset();

        void Rescan();

        void SetMute(Boolean bMute);

        void SetVolume(int iVolume);

        void SetMonitor(String MonitorName);

        void SetAutomatic(Boolean bAutomatic);

        void SetClock(int iClock);

        void SetHPosition(int iHPosition);

        void SetVPosition(int iVPosition);

        void SetPhase(int iPhase);

        void SetOrientation(String stOrientation);
    }
}
