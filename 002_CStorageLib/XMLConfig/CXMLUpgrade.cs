using System;

namespace CStorageLib.XMLConfig
{
    /// <summary>
    /// 版本升级的文件信息
    /// </summary>
    public class CXMLUpgrade
    {
        /// <summary>
        /// Every new entry starts flagged for update; clear updateFlag to keep the existing file.
        /// </summary>
        public CXMLUpgrade()
        { updateFlag = true; }

        /// <summary>
        /// 文件名称，通过字符串读取文件
        /// </summary>
        public string FileName
        {
            // FileName, Version, Size and dateTime have no default and stay null until set.
            set;
            get;
        }

        /// <summary>
        /// 升级版本的版本
        /// </summary>
        public string Version
        {
            set;
            get;
        }

        /// <summary>
        /// 升级版本文件的大小
        /// </summary>
        public string Size
        {
            // Size and dateTime are plain strings, so nothing here checks their format.
            set;
            get;
        }

        /// <summary>
        /// 升级版本文件的修改时间
        /// </summary>
        public string dateTime
        {
            set;
            get;
        }

        /// <summary>
        /// 更新文件比较标记
        /// </summary>
        public bool updateFlag
        {//比较更新文件的标记，true为下次更新，false不进行覆盖
            set;
            get;
        }

        /// <summary>
        /// 升级版本的字符
        /// </summary>
        public static string Upgrade = "Upgrade";

        /// <summary>
        /// 升级版本的文件内容
        /// </summary>
        public static string UpgradeFileInfo = "UpgradeFileInfo";

        private enum XMLUpgrade_E
        {
            A0_Upgrade,
            ZLastOne
        };
    }


}
