/*
 * Round-trips an object through CXMLConfigManage: save to a temp file, load into an existing
 * instance by ref, then compare objects by their serialized text, where one changed field (70
 * against 71) counts as different. Loading a file saved from another type leaves the target as it
 * was.
 */
using System;
using System.IO;
using CStorageLib.XMLConfig;
using Xunit;

namespace I_Menu.Tests
{
    /// <summary>CStorageLib's XML config, called as I_Menu's CommonContext calls it.</summary>
    public class XmlConfigTests
    {
        /// <summary>
        /// Marked Serializable and given to Save and Load, while CPlain has a same-named property
        /// but not this attribute.
        /// </summary>
        [Serializable]
        public class CSample
        {
            public string sName { get; set; }
            public int iValue { get; set; }
        }

        public class CPlain
        {
            public string sName { get; set; }
        }

        [Fact]
        public void XmlConfigSavesLoadsAndCompares()
        {
            string sPath = Path.Combine(Path.GetTempPath(), "sample-" + Guid.NewGuid().ToString("N") + ".xml");
            CSample cSample = new CSample { sName = "B27D", iValue = 70 };
            CXMLConfigManage.SaveXMLConfig(cSample, sPath);
            CSample cLoaded = new CSample();
            CXMLConfigManage.LoadXMLConfig(ref cLoaded, sPath);
            Assert.Equal("B27D", cLoaded.sName);
            Assert.Equal(70, cLoaded.iValue);
            Assert.True(CXMLConfigManage.serializeObjToStrCompare(cSample, cLoaded));
            Assert.False(CXMLConfigManage.serializeObjToStrCompare(cSample, new CSample { sName = "B27D", iValue = 71 }));

            CXMLConfigManage.SaveXMLConfig(new CPlain { sName = "V22A" }, sPath);
            CXMLConfigManage.LoadXMLConfig(ref cLoaded, sPath);
            Assert.Equal("B27D", cLoaded.sName);
        }

    }
}
