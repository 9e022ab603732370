/*
 * Keeps a list of upgrade file records in an XML file: each UpgradeFileInfo element under the root
 * holds one child element per CXMLUpgrade property. SelectXML maps those children back onto
 * properties by name through reflection and returns the records keyed by FileName. AddXMLNode
 * writes a record in the same layout. XMLNodeJudgeExist checks whether a record already exists
 * with every property text equal.
 */
using System;
using System.Collections;
using System.Xml;

namespace CStorageLib.XMLConfig
{
    public class CXMLProduce
    {
        /// <summary>
        /// 从配置文件读取数据
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static Hashtable SelectXML(string strPath)
        {
            Hashtable hashTable = new Hashtable();

            //加载配置文件，并定位元素
            XmlDocument xmlDoc = new XmlDocument();
            // Load throws on a missing or malformed file; no exception is caught here.
            xmlDoc.Load(strPath);

            CXMLUpgrade CXMLUpgrade_cTmp = new CXMLUpgrade();
            System.Reflection.PropertyInfo[] ps = CXMLUpgrade_cTmp.GetType().GetProperties();

            // Every child of the root Upgrade element, and every child of each UpgradeFileInfo, is
            // cast to XmlElement, so a comment or text node there throws InvalidCastException.
            foreach (XmlNode xmlNode in xmlDoc.SelectSingleNode(CXMLUpgrade.Upgrade).ChildNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.Name == CXMLUpgrade.UpgradeFileInfo)
                {
                    //遍历 根节点 的所有 子节点
                    foreach (XmlNode x in xmlElement.ChildNodes)
                    {
                        XmlElement xmlElementtmp = (XmlElement)x;

                        //那个子节点名字和属性一样反射进去
                        foreach (System.Reflection.PropertyInfo p in ps)
                        {
                            if (xmlElementtmp.Name.Equals(p.Name))
                            {
                                // Convert.ChangeType turns the element text into the property's
                                // type, for example "False" into false for updateFlag. Elements
                                // that match no property are ignored, and absent elements keep the
                                // constructor default, so updateFlag stays true.
                                p.SetValue(CXMLUpgrade_cTmp, Convert.ChangeType(xmlElementtmp.InnerText, p.PropertyType), null);
                            }
                        }
                    }

                    //将信息加入到哈希表，并新建一个CXMLUpgrade对象
                    hashTable.Add(CXMLUpgrade_cTmp.FileName, CXMLUpgrade_cTmp);
                    // A fresh instance per record keeps entries from sharing one object.
                    // Hashtable.Add throws on a repeated FileName and on a null one, which happens
                    // when a record lacks a FileName element.
                    CXMLUpgrade_cTmp = new CXMLUpgrade();
                }
            }
            return hashTable;
        }


        /// <summary>
        /// 增加版本信息XML
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="CXMLUpgrade_c"></param>
        public static void AddXMLNode(string strPath, CXMLUpgrade CXMLUpgrade_c)
        {
            System.Reflection.PropertyInfo[] ps = CXMLUpgrade_c.GetType().GetProperties();

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(strPath);

            XmlNode xmlNode = xmlDocument.CreateElement(CXMLUpgrade.UpgradeFileInfo);
            XmlNode newNode;
            foreach (System.Reflection.PropertyInfo p in ps)
            {
                newNode = xmlDocument.CreateElement(p.Name);
                // Convert.ToString writes booleans as "True"/"False", the form that SelectXML
                // converts back and XMLNodeJudgeExist compares against.
                newNode.InnerText = Convert.ToString(p.GetValue(CXMLUpgrade_c, null));
                xmlNode.AppendChild(newNode);
            }

            // The record goes under the document's root element with no duplicate check;
            // XMLNodeJudgeExist performs that check separately.
            xmlDocument.DocumentElement.AppendChild(xmlNode);

            xmlDocument.Save(strPath);
        }


        /// <summary>
        /// 增加版本信息XML 时判断是否重复需要
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="CXMLUpgrade_c"></param>
        public static bool XMLNodeJudgeExist(string strPath, CXMLUpgrade CXMLUpgrade_c)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(strPath);

            System.Reflection.PropertyInfo[] p = CXMLUpgrade_c.GetType().GetProperties();

            foreach (XmlNode xmlNode in xmlDoc.SelectSingleNode(CXMLUpgrade.Upgrade).ChildNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.Name == CXMLUpgrade.UpgradeFileInfo)
                {
                    int iSame = 0;
                    foreach (XmlNode x in xmlElement.ChildNodes)
                    {
                        XmlElement xmlElementtmp = (XmlElement)x;
                        foreach (System.Reflection.PropertyInfo pt in p)
                        {
                            // The match is on exact element name and case-sensitive text against
                            // each property's string form.
                            if (xmlElementtmp.Name.Equals(pt.Name) && Convert.ToString(pt.GetValue(CXMLUpgrade_c, null)).Equals(xmlElementtmp.InnerText))
                            {
                                iSame++;
                            }
                        }
                    }
                    // A record counts as present only when the matches reach the number of public
                    // properties, five for CXMLUpgrade. A record that differs in any one field,
                    // such as Size, gives four and the search continues.
                    if (iSame == p.Length)
                    { return true; }
                }
            }
            return false;
        }


    }
}
