/*
 * Loads and saves objects as XML files through XmlSerializer and compares two objects by their
 * serialized form. Default file names are built from the application base directory and the entry
 * assembly name, with a "Clone" variant for a second copy. Loading keeps the caller's instance
 * when the file is missing. Saving depends on the runtime type being marked serializable.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;


namespace CStorageLib.XMLConfig
{
    /// <summary>
    ///  读取
    ///  保存
    ///  相等判断
    /// </summary>
    public class CXMLConfigManage
    {
        /// <summary>
        /// 日志打印标记
        /// </summary>
        private static Type LOG_TAG = MethodBase.GetCurrentMethod().DeclaringType;

        /// <summary>
        /// Path.GetFileNameWithoutExtension cuts the assembly name at its last dot, so an entry
        /// assembly named "My.App" gives "My.xml" and "MyClone.xml" in the base directory.
        /// </summary>
        public static string sConfigFileName = AppDomain.CurrentDomain.BaseDirectory + Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().GetName().Name) + ".xml";
        public static string sConfigFileNameClone = AppDomain.CurrentDomain.BaseDirectory + Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().GetName().Name) + "Clone.xml";


        /// <summary>
        /// No separator is added, so sFileBasePath must end with one. Example: ("C:\\cfg\\", true,
        /// "App") → "C:\\cfg\\AppClone.xml".
        /// </summary>
        public static string fnConfigFileNamePath(string sFileBasePath, bool bClone, string sName, string sSuffix = ".xml")
        {
            if (bClone)
            { return sFileBasePath + sName + "Clone" + sSuffix; }

            return sFileBasePath + sName + sSuffix;
        }



        /// <summary>
        /// The serializer is built from obj's runtime type, so obj must already be a non-null
        /// instance. When the file does not exist, obj keeps its current values.
        /// </summary>
        public static void LoadXMLConfig<T>(ref T obj, string sConfigFileNameTmp)
        {
            if (File.Exists(sConfigFileNameTmp))
            {
                if (null != ILoggerLib.CILogger.Logger)
                { ILoggerLib.CILogger.Logger.LogInfo(LOG_TAG, "sConfigFileName=" + sConfigFileNameTmp); }

                StreamReader sr = File.OpenText(sConfigFileNameTmp);
                try
                {
                    XmlSerializer xmlSer = new XmlSerializer(obj.GetType());

                    obj = (T)xmlSer.Deserialize(sr);
                }
                finally
                { sr.Close(); }
            }
        }

        /// <summary>
        /// SaveXML
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        public static void SaveXMLConfig<T>(T obj, string sConfigFileNameTmp)
        {
            Type ObjType = obj.GetType();
            // Types without [Serializable] are skipped without error, so nothing is written for
            // them.
            if (ObjType.IsSerializable)
            {
                XmlSerializer xmlSer = new XmlSerializer(ObjType);
                // File.CreateText replaces any existing file, and the finally block closes the
                // writer even when serialization throws.
                StreamWriter sw = File.CreateText(sConfigFileNameTmp);
                try
                { xmlSer.Serialize(sw, obj); }
                finally
                { sw.Close(); }
            }
        }


        /// <summary>
        /// Base64 of the serialized bytes gives a string that compares whole. A null object counts
        /// as success with "", so two nulls compare equal, while null against an instance compares
        /// unequal.
        /// </summary>
        private static bool serializeObjToStr(object obj, out string serializedStr)//将传入的obj序列化后全部转换为字符串
        {
            bool bResultReturn = false;
            serializedStr = "";

            if (null == obj)
            { return true; }

            try
            {
                MemoryStream mStream = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(mStream, obj);
                serializedStr = Convert.ToBase64String(mStream.ToArray());

                bResultReturn = true;
            }
            catch (Exception)
            {
                // A serialization failure returns false, and the compare then reports the objects
                // as different.
                bResultReturn = false;
            }

            return bResultReturn;
        }

        //============================================================================//

        /// <summary>
        /// 判断XML值是否有变化
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static bool serializeObjToStrCompare(object obj1, object obj2)
        {//将传入的obj序列化后全部转换为字符串进行比较
            // Only the members XmlSerializer writes take part, so objects that differ in other
            // state still compare equal.
            string serializedObj1Str = "";
            string serializedObj2Str = "";

            if (!serializeObjToStr(obj1, out serializedObj1Str))
            { return false; }
            if (!serializeObjToStr(obj2, out serializedObj2Str))
            { return false; }

            if (serializedObj1Str == serializedObj2Str)//字符串相同
            {
                return true;
            }

            return false;
        }


    }
}
