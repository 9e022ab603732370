/*
 * Reads and writes appSettings key/value pairs in two ways: through System.Configuration against
 * the running executable's own .config file, and by editing any XML file directly with
 * XmlDocument. MyKeyValue_GetSet is built on GetKeyValue and SetKeyValue and acts, for one key, as
 * either a read that falls back to a default or a write. The configuration-based methods reopen
 * the file on every call and share no state except the logging tag. The XmlDocument methods each
 * load, search and save the given path on their own, and turn any exception into an empty result
 * or a silent no-op.
 */
using System;
using System.Configuration;
using System.Xml;//使用 XmlDocument 和 XmlElement 操作XML

using System.Windows.Forms;  // 实际可用，但在类库项目中需要添加引用：C:\WINDOWS\Microsoft.NET\Framework\v4.0.30319\System.Windows.Forms.dll

using CToolClassLib.StrDeal;
using System.Reflection;

namespace CStorageLib.ConfigSetting
{
    public class ConfigAppSettings
    {
        /// <summary>
        /// 日志打印标记
        /// </summary>
        private static Type LOG_TAG = MethodBase.GetCurrentMethod().DeclaringType;

        /// <summary>
        /// 除非特别用途，通常调用这一个键值对即可
        /// </summary>
        /// <param name="sAppSettings_Key"></param>
        /// <param name="sAppSettings_Value"></param>
        /// <param name="sValue_Set"></param>
        /// <returns></returns>
        public static string MyKeyValue_GetSet(
            string sAppSettings_Key,
            ref string sAppSettings_Value,
            string sValue_Set
            )
        {
            // With no new value supplied, the call acts as a read. A non-empty stored value
            // replaces the ref argument; otherwise the caller's current sAppSettings_Value is
            // written as the default. Example: key absent, sAppSettings_Value "5", sValue_Set "" →
            // "5" is saved and returned.
            if (StringDeal.bIsNullOrEmptyString(sValue_Set))
            {
                if (StringDeal.bIsNullOrEmptyString(GetKeyValue(sAppSettings_Key)))
                { SetKeyValue(sAppSettings_Key, sAppSettings_Value);}
                else
                { sAppSettings_Value = GetKeyValue(sAppSettings_Key); }
            }
            else
            { SetKeyValue(sAppSettings_Key, sAppSettings_Value = sValue_Set); }

            // On the write path, sValue_Set is assigned to the ref argument inside the SetKeyValue
            // call, so the returned string and the ref argument hold the same value on every path.
            return sAppSettings_Value;
        }
        

        /// <summary>
        /// 设置键值(写)
        /// </summary>
        /// <param name="key">配置文件中<add>标签中的key属性</param>
        /// <param name="value">配置文件中<add>标签中的value属性</param>
        public static void SetKeyValue(string key, string value)
        {
            // Application.ExecutablePath is the running program, so this edits that executable's
            // .config file no matter which assembly calls it.
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

            // The failure is logged only when a shared logger has been set, and nothing is
            // written.
            if (configuration == null)
            {
                if (ILoggerLib.CILogger.Logger != null)
                { ILoggerLib.CILogger.Logger.LogInfo(LOG_TAG, "ERROR: ConfigAppSettings"); }
                return;
            }

            // The indexer gives null for an absent key, which selects Add; an existing key has its
            // Value overwritten instead of getting a duplicate entry.
            if (configuration.AppSettings.Settings[key] == null)
            {
                configuration.AppSettings.Settings.Add(key, value);
            }
            else
            {
                configuration.AppSettings.Settings[key].Value = value;
            }
            // Modified saves only changed settings, and RefreshSection discards the cached
            // appSettings so later ConfigurationManager.AppSettings reads see the new value.
            configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// 获取相应键的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetKeyValue(string key)
        {
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

            if (configuration == null)
            {
                if (ILoggerLib.CILogger.Logger != null)
                { ILoggerLib.CILogger.Logger.LogInfo(LOG_TAG, "ERROR: ConfigAppSettings"); }
                return "";
            }

            // An absent key and a key stored with an empty value both return "", and
            // MyKeyValue_GetSet treats both as having no stored value.
            if (configuration.AppSettings.Settings[key] == null)
            {
                return "";
            }
            else
            {
                return configuration.AppSettings.Settings[key].Value;
            }
        }



        /// <summary>
        /// 读取指定节点下键对应的值
        /// </summary>
        /// <param name="path"></param>
        /// <param name="appKey"></param>
        /// <param name="NodesName"></param>
        /// <param name="KeyName"></param>
        /// <param name="ValueName"></param>
        /// <returns></returns>
        public static string GetConfigValue(string path, string appKey, string NodesName, string KeyName, string ValueName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement xe = null;

            try
            {
                doc.Load(path);
                // The search finds the first element named NodesName anywhere in the document,
                // then its add child whose KeyName attribute equals appKey. Example:
                // "appSettings", "key", "value" reads <add key=".." value=".."/>. A missing
                // NodesName element makes the second call throw, which ends in the catch.
                xe = (XmlElement)doc.SelectSingleNode("//" + (NodesName)).SelectSingleNode("add[@" + KeyName + "=\"" + appKey + "\"]");

                if (xe != null)
                    return xe.GetAttribute(ValueName);
                else
                    return "";
            }
            catch
            {
                // A load failure, a missing node or a bad expression all come out as "", the same
                // as a missing key.
                return "";
            }
        }

        /// <summary>
        ///  设置 appSettings 中键的值
        /// </summary>
        /// <param name="path"></param>
        /// <param name="appKey"></param>
        /// <param name="appValue"></param>
        public static void SetConfigValue(string path, string appKey, string appValue)
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(path);

                // This is written straight to the file at path, and unlike SetKeyValue it does not
                // refresh ConfigurationManager's cached section.
                XmlNode xn = doc.SelectSingleNode("//appSettings");
                XmlElement xe = (XmlElement)xn.SelectSingleNode("add[@key=\"" + appKey + "\"]");

                if (xe != null)
                {
                    xe.SetAttribute("value", appValue);
                }
                else
                {
                    // A key not found gets a new add element appended after the existing entries.
                    XmlElement newXe = doc.CreateElement("add");
                    newXe.SetAttribute("key", appKey);
                    newXe.SetAttribute("value", appValue);

                    xn.AppendChild(newXe);
                }

                // The entire document is saved back over path. If any step throws, the empty catch
                // leaves the file unchanged and the caller is not told.
                doc.Save(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 读取 appSettings 中键的值
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="appKey"></param>
        /// <returns></returns>
        public static string GetConfigValue(string sPath, string appKey)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement xe = null;

            try
            {
                doc.Load(sPath);
                // Same lookup as the five-argument overload, with the section fixed to appSettings
                // and the attributes fixed to key and value.
                xe = (XmlElement)doc.SelectSingleNode("//appSettings").SelectSingleNode("add[@key=\"" + appKey + "\"]");

                if (xe != null)
                { return xe.GetAttribute("value"); }
                else
                { return ""; }
            }
            catch
            { return ""; }
        }
    }
}
