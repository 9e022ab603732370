using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using CSDDCHelperAPILib.VCPCodeCmd;
using CSDDCHelperAPILib;
using CToolClassLib.StrDeal;
using CStorageLib.XMLConfig;
using Microsoft.Extensions.Logging;
using IniFileDealLib;
using CDirectoryDealLib;
using SecurityLib.MD5Lib;

namespace I_Menu.Data
{
    public class CommonContext
    {
        private readonly ILogger<CommonContext> _logger;
        /// <summary>
        /// The MD5 record lives in Check.ini under the application's base directory; both MD5
        /// helpers build the path by plain concatenation.
        /// </summary>
        string sMD5FilePath = AppDomain.CurrentDomain.BaseDirectory;
        string sMD5FilePathCfg = "Check.ini";
        public CommonContext( ILogger<CommonContext> logger )
        {
            this._logger = logger;
        }

        /// <summary>
        /// Enum member names are expected to hold a prefix and a display name joined by "__"; the
        /// text after the first "__" is returned, so a member named "X__Warm" yields "Warm".
        /// </summary>
        public string GetEnumName(Type type, int iValue)
        {
            var names = Enum.GetName(type, iValue);
            if (string.IsNullOrEmpty(names))
            {
                return "";
            }
            var namestr = names.Split("__");
            return namestr[1];
        }

        /// <summary>
        /// Strings and value types are returned as they are, and arrays are rebuilt element by
        /// element. Any other object is created through its parameterless constructor, and each of
        /// its instance fields is copied recursively.
        /// </summary>
        public T DeepCopy<T>(T obj)
        {
            if (obj == null || obj is string || obj.GetType().IsValueType) return obj;
            if (obj is Array aObj)
            {
                Array aCopy = Array.CreateInstance(aObj.GetType().GetElementType(), aObj.Length);
                for (int i = 0; i < aObj.Length; i++) aCopy.SetValue(DeepCopy(aObj.GetValue(i)), i);
                return (T)(object)aCopy;
            }

            var result = Activator.CreateInstance(obj.GetType());
            var fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var field in fields)
            {
                // A field that cannot be read or set is skipped silently and keeps its default in
                // the copy.
                try { field.SetValue(result, DeepCopy(field.GetValue(obj))); }
                catch { }
            }
            return (T)result;
        }

        public bool CheckSupport(CGMenuStdVCPCmd.eVCPOpCode_E eVCPOpCode_E)
        {
            // The opcode is looked up in the monitor's capability string as two uppercase hex
            // digits, so opcode 0x10 is searched as "10".
            if (StringDeal.VCPStringSupportFunVCPCode(DDCHelperAPI.stMonitorCapPackage_t.strCapabilites, ((byte)eVCPOpCode_E).ToString("X2")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public List<string> SupportList<T>(string SupportString)
        {
            List<string> strings = Enum.GetNames(typeof(T)).Where(x => {
                // The first two characters of the value string are dropped before matching.
                var str = SupportString.Substring(2);
                // Each member's underlying value is formatted as two hex digits and matched as a
                // substring, so value 0x05 matches wherever "05" appears.
                return str.Contains(((byte)(dynamic)(Enum.Parse(typeof(T), x))).ToString("X2"));
            }).Select(x => {
                return x.Split("__")[1];
            }).ToList();

            return strings;
        }

        public bool CheckSupportAndGet<T>(CGMenuStdVCPCmd.eVCPOpCode_E eVCPOpCode_E,ref List<string> SupportList)
        {
            // The capability string is searched for the opcode followed by "(", which reads the
            // list of values the monitor allows for that code. If nothing is found, false is
            // returned and the caller's list is left unchanged.
            var SupportString = StringDeal.CapabilitesStringGetVCPString(DDCHelperAPI.stMonitorCapPackage_t.strCapabilites, ((byte)eVCPOpCode_E).ToString("X2") + "(");
            if (string.IsNullOrEmpty(SupportString))
            {
                return false;
            }
            SupportList = this.SupportList<T>(SupportString);
            return true;
        }

        public bool CheckParam<T>(ref string param)
        {
            foreach (var item in Enum.GetNames(typeof(T)))
            {
                // Either the full member name or only its display part is accepted, and param is
                // rewritten to the full name of the first match in declaration order.
                if (item == param || item.EndsWith("__" + param))
                {
                    param = item;
                    return true;
                }
            }
            return false;
        }

        public void SaveXML<T>(T t)
        {
            try
            {
                CXMLConfigManage.SaveXMLConfig<T>(t, CXMLConfigManage.sConfigFileName);
                // The MD5 is recorded only after the XML write returns; a failure in either step
                // is only logged.
                checkMD5Write();
            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex.ToString());
            }
        }
        public void LoadXML<T>(ref T t)
        {
            try
            {
                // The config is loaded only when the file still matches the recorded MD5;
                // otherwise t keeps its current values.
                if (checkMD5Compare())
                {
                    CXMLConfigManage.LoadXMLConfig<T>(ref t, CXMLConfigManage.sConfigFileName);
                }
            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex.ToString());
            }
        }


        bool checkMD5Compare()
        {
            bool re = false;
            // The ini file is created first so the read below has a file to open.
            CDirDeal.CreateFile(sMD5FilePath + sMD5FilePathCfg);
            CIniFile ini = new CIniFile(sMD5FilePath + sMD5FilePathCfg);
            string md5 = CMD5.checkMD5(CXMLConfigManage.sConfigFileName);
            // A missing record reads as "", which differs from any computed hash, so the load is
            // skipped.
            string md5IniValue = ini.ReadString("Check", "Value", "");
            if (md5.Equals(md5IniValue))
                re = true;
            return re;
        }
        void checkMD5Write()
        {
            string md5 = CMD5.checkMD5(CXMLConfigManage.sConfigFileName);
            CIniFile ini = new CIniFile(sMD5FilePath + sMD5FilePathCfg);
            ini.WriteString("Check", "Value", md5);
        }
    }
}
