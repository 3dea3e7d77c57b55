/*
 * Loads and saves XML records for debris and wingmen and syncs them with the static dictionaries
 * in TPCommonManager. Reads go through loadDataPathXML, which prefers the copy under the
 * persistent data path; if there is none, it parses a bundled resource and writes it there, so the
 * first read seeds the editable file. Each Read call keeps its parsed document in a field, and the
 * matching Write call edits and saves that same document, so the Read call must come first.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using UnityEngine;

/// <summary>
/// Lazily created singleton, not thread-guarded; each loader returns the document it read, which
/// its caller keeps.
/// </summary>
public class XMLManager
{
    private static XMLManager m_xmlManager = null;

    /// <summary>
    /// Captured when the instance is constructed; loadDataPathXML reads and seeds files under this
    /// path.
    /// </summary>
    private string m_baseConfig = Application.persistentDataPath;
    /// <summary>
    /// Filled by ReadDebrisFile and edited in place by WriteDebrisFile.
    /// </summary>
    private XmlDocument xmlDebrisDoc = null;
    /// <summary>
    /// Filled by ReadWingmanFile and edited in place by both WriteWingmanFile overloads.
    /// </summary>
    private XmlDocument xmlWingmanDoc = null;

    /// <summary>
    /// The constructor is public, so new XMLManager() gives a separate instance whose documents are
    /// not shared with the one returned by GetInstances.
    /// </summary>
    public XMLManager() { }

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    public static XMLManager GetInstances()
    {
        if (m_xmlManager == null)
        {
            m_xmlManager = new XMLManager();
        }
        return m_xmlManager;
    }

    /// <summary>
    /// Parses a bundled text resource from the Config folder, named by the file name cut at its
    /// first dot: "Debris.xml" loads "Config/Debris". A missing resource makes Resources.Load
    /// return null, and the ToString call then throws.
    /// </summary>
    private XmlDocument loadXML(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver keeps the parser from fetching external DTDs or entities.
        xmlDoc.XmlResolver = null;

        string pathName = "Config/" + fileName.Split('.')[0];
        string load = Resources.Load(pathName).ToString();
        xmlDoc.LoadXml(load);
        return xmlDoc;
    }

    /// <summary>
    /// 加载xml文档
    /// </summary>
    /// <returns></returns>
    private XmlDocument loadDataPathXML(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        string newpath = m_baseConfig + "/" + fileName;
        if (File.Exists(newpath))
        {
            using (FileStream aFile = File.OpenRead(newpath))
            {
                byte[] buffer = new byte[1024];
                StringBuilder stb = new StringBuilder();
                UTF8Encoding encode = new UTF8Encoding(true);
                // A single Decoder carries partial UTF-8 sequences across 1024-byte reads, so a
                // multi-byte character split between two chunks still decodes correctly.
                Decoder decoder = encode.GetDecoder();
                // Sized with GetMaxCharCount so the characters from any one chunk always fit.
                char[] chars = new char[encode.GetMaxCharCount(buffer.Length)];
                int readCount;
                while ((readCount = aFile.Read(buffer, 0, buffer.Length)) > 0)
                {
                    int charCount = decoder.GetChars(buffer, 0, readCount, chars, 0);
                    stb.Append(chars, 0, charCount);
                }

                xmlDoc.LoadXml(stb.ToString());
            }
        }
        else
        {
            // On first run the bundled resource is taken from the Resources root, without the
            // Config folder ("Wingman.xml" loads "Wingman"), and is then saved to the persistent
            // path so later reads and writes use that copy.
            string fileNameNew = fileName.Split('.')[0];
            string load = Resources.Load(fileNameNew).ToString();
            xmlDoc.LoadXml(load);
            xmlDoc.Save(newpath);
        }

        return xmlDoc;
    }

    public enum E_XMLFILETYPE
    {
        /// <summary>
        /// 登录数据
        /// </summary>
        LOGIN = 0,
        /// <summary>
        /// 僚机数据
        /// </summary>
        WINGMAN = 1
    }

    /// <summary>
    /// 读取XML数据
    /// </summary>
    public void OnReadXMLData(E_XMLFILETYPE fileType)
    {
        switch (fileType)
        {
            case E_XMLFILETYPE.LOGIN:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// 写XML数据
    /// </summary>
    public void OnWriteXMLData(E_XMLFILETYPE fileType)
    {
        switch (fileType)
        {
            case E_XMLFILETYPE.LOGIN:
                {
                    break;
                }
        }
    }

    private string OnReadLoginData()
    {
        return string.Empty;
    }

    private void OnWriteLoginData(string userName, string sid)
    {
    }

    #region 碎片写入读取

    /// <summary>
    /// Each RECORDS/Debris element supplies an id attribute and price and number child elements,
    /// all trimmed and parsed with int.Parse, which throws on non-numeric text and stops the load.
    /// </summary>
    public void ReadDebrisFile()
    {
        xmlDebrisDoc = loadDataPathXML("Debris.xml");

        foreach (XmlNode x in xmlDebrisDoc.SelectNodes("RECORDS/Debris"))//获取根节点下所有叫nodename的节点集合
        {
            string id = x.Attributes["id"].InnerText.ToString().Trim();
            TPDebris debris;

            if (!TPCommonManager.s_debris.TryGetValue(int.Parse(id), out debris))
            {
                debris = new TPDebris();
            }
            string price = x.SelectSingleNode("price").InnerText.ToString();
            string number = x.SelectSingleNode("number").InnerText.ToString();

            debris.debrisID = int.Parse(id);
            debris.number = int.Parse(number.Trim());
            debris.price = int.Parse(price.Trim());
            TPCommonManager.s_debris.Add(debris.debrisID, debris);
        }
    }

    /// <summary>
    /// Only the number element is written back; price values, and records without a dictionary
    /// entry, keep what the file had.
    /// </summary>
    public void WriteDebrisFile()
    {
        foreach (XmlNode x in xmlDebrisDoc.SelectNodes("RECORDS/Debris"))//获取根节点下所有叫nodename的节点集合
        {
            int id = int.Parse(x.Attributes["id"].InnerText.ToString().Trim());
            TPDebris debris;

            if (TPCommonManager.s_debris.TryGetValue(id, out debris))
            {
                x.SelectSingleNode("number").InnerText = debris.number.ToString();
            }
            xmlDebrisDoc.Save(Application.persistentDataPath + "/Debris.xml");
        }
    }
    #endregion

    #region 僚机写入读取

    /// <summary>
    /// Reads records in document order and stops at the first id above 4, so records after it are
    /// not read even if their ids are lower.
    /// </summary>
    public void ReadWingmanFile()
    {
        xmlWingmanDoc = loadDataPathXML("Wingman.xml");
        foreach (XmlNode x in xmlWingmanDoc.SelectNodes("RECORDS/Wingman"))//获取根节点下所有叫nodename的节点集合
        {
            int id = int.Parse(x.Attributes["id"].InnerText.ToString().Trim());
            if (id > 4)
            {
                break;
            }
            TPWingman wingman;

            if (!TPCommonManager.s_wingmanInfo.TryGetValue(id, out wingman))
            {
                wingman = new TPWingman();
            }
            int serialID = int.Parse(x.SelectSingleNode("SerialID").InnerText.ToString().Trim());
            // The entry used comes from the static table for this id and the clamped serial,
            // replacing whatever TryGetValue found; the saved serial, Fight and Buy values are
            // then set on it.
            wingman = OnFindWingmanInfo(id, serialID);
            int isFight = int.Parse(x.SelectSingleNode("Fight").InnerText.ToString().Trim());
            int isBuy = int.Parse(x.SelectSingleNode("Buy").InnerText.ToString().Trim());

            wingman.seriaID = serialID;
            wingman.isFight = isFight;
            wingman.isOwn = isBuy;
            // The fighting wingman's id is stored under the PlayerPrefs key FightPet, and its
            // fireAdd sets two TPCommonManager bonuses: fireAdd times 100, with any fraction
            // dropped by the int cast, and fireAdd divided by 1000.
            if (isFight == 1)
            {
                PlayerPrefs.SetInt("FightPet", id);
                TPCommonManager.s_fireAddOfPet = (int)(wingman.fireAdd * 100);
                TPCommonManager.s_fireAdditionOfPet = wingman.fireAdd / 1000;
            }

            // Keyed by the table entry's wingmanID, not by the record's id attribute.
            TPCommonManager.s_wingmanInfo.Add(wingman.wingmanID, wingman);
        }
    }

    /// <summary>
    /// Clamps the serial to the range 1 to 11 before indexing the table, so 0 becomes 1 and 15
    /// becomes 11; the id is not range-checked here.
    /// </summary>
    private TPWingman OnFindWingmanInfo(int id, int serialID)
    {
        if (serialID < 1)
        {
            serialID = 1;
        }
        if (serialID > 11)
        {
            serialID = 11;
        }

        return TPDataManager.Instance().m_wingmanInfo[id][serialID];
    }

    /// <summary>
    /// Writes SerialID, Fight and Buy for every record that has a dictionary entry; other records
    /// keep their file values.
    /// </summary>
    public void WriteWingmanFile()
    {
        int id = 0;
        foreach (XmlNode x in xmlWingmanDoc.SelectNodes("RECORDS/Wingman"))//获取根节点下所有叫nodename的节点集合
        {
            id = int.Parse(x.Attributes["id"].InnerText.ToString().Trim());
            TPWingman wingman;

            if (TPCommonManager.s_wingmanInfo.TryGetValue(id, out wingman))
            {
                x.SelectSingleNode("SerialID").InnerText = wingman.seriaID.ToString();
                x.SelectSingleNode("Fight").InnerText = wingman.isFight.ToString();
                x.SelectSingleNode("Buy").InnerText = wingman.isOwn.ToString();
            }
            xmlWingmanDoc.Save(Application.persistentDataPath + "/Wingman.xml");
        }
    }

    /// <summary>
    /// Updates only the first record whose id matches; when nothing matches, nothing is saved.
    /// </summary>
    public void WriteWingmanFile(int wingmanID)
    {
        foreach (XmlNode x in xmlWingmanDoc.SelectNodes("RECORDS/Wingman"))//获取根节点下所有叫nodename的节点集合
        {
            int id = int.Parse(x.Attributes["id"].InnerText.ToString().Trim());
            if (wingmanID == id)
            {
                TPWingman wingman;

                if (TPCommonManager.s_wingmanInfo.TryGetValue(id, out wingman))
                {
                    x.SelectSingleNode("SerialID").InnerText = wingman.seriaID.ToString();
                    x.SelectSingleNode("Fight").InnerText = wingman.isFight.ToString();
                    x.SelectSingleNode("Buy").InnerText = wingman.isOwn.ToString();

                    // The serial may have changed since loading, so the table entry for the
                    // current serial is fetched, given the saved serial, fight and own values, and
                    // put back under the id, which keeps s_wingmanInfo in step with the file.
                    TPWingman temp = OnFindWingmanInfo(id, wingman.seriaID);
                    temp.seriaID = wingman.seriaID;
                    temp.isFight = wingman.isFight;
                    temp.isOwn = wingman.isOwn;
                    TPCommonManager.s_wingmanInfo[id]= temp;
                }
                xmlWingmanDoc.Save(Application.persistentDataPath + "/Wingman.xml");
                break;
            }
        }
    }

    #endregion

}
