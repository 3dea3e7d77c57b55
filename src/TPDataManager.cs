using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Plain singleton holding the game's data tables, read from the CSV text assets under
/// Resources/Config (one header line, then one record a line).
/// </summary>
public class TPDataManager
{
    private static TPDataManager s_instance = null;

    // Item id of the bomb in the item table.
    private const int BOMB_ITEM_ID = 5;
    // Highest upgrade level; the plane table has levels 0 to this.
    private const int MAX_PLANE_LEVEL = 10;

    public Dictionary<int, TPPlaneItem> m_itemDefine = new Dictionary<int, TPPlaneItem>();
    public Dictionary<string, TPBossAward> m_bossAward = new Dictionary<string, TPBossAward>();
    // Wingman id, then serial 1..11.
    public Dictionary<int, Dictionary<int, TPWingman>> m_wingmanInfo = new Dictionary<int, Dictionary<int, TPWingman>>();
    // Plane id, such as 101.
    public Dictionary<int, TPPlaneData> m_planeData = new Dictionary<int, TPPlaneData>();

    private TPDataManager()
    {
        // The upgrade table is read at once, so it is there before any screen reads it.
        MyPlaneData();
    }

    public static TPDataManager Instance()
    {
        if (s_instance == null)
        {
            s_instance = new TPDataManager();
        }
        return s_instance;
    }

    /// <summary>
    /// Reads the item table; the bomb item becomes TPCommonManager.s_itemBomb.
    /// </summary>
    public void MyItemData()
    {
        // Item.txt: ID,Number
        foreach (string[] row in ReadTable("Item"))
        {
            TPPlaneItem item = new TPPlaneItem();
            item.itemID = ParseInt(row[0]);
            item.itemNumber = ParseInt(row[1]);
            m_itemDefine[item.itemID] = item;
        }

        TPPlaneItem bomb;
        if (m_itemDefine.TryGetValue(BOMB_ITEM_ID, out bomb))
        {
            TPCommonManager.s_itemBomb = bomb;
        }
    }

    /// <summary>
    /// Adds the boss award table to m_bossAward.
    /// </summary>
    public void MyBossAward()
    {
        // BossAward.txt: ID,Gold
        foreach (string[] row in ReadTable("BossAward"))
        {
            TPBossAward award = new TPBossAward();
            award.awardID = row[0];
            award.gold = ParseInt(row[1]);
            m_bossAward[award.awardID] = award;
        }
    }

    /// <summary>
    /// Reads the wingman level table, then the player's wingmen from Wingman.xml.
    /// </summary>
    public void OnInitWingmanData()
    {
        // Fresh entries each time: the save file reader hands them out and changes them.
        m_wingmanInfo = new Dictionary<int, Dictionary<int, TPWingman>>();
        // WingmanData.txt: WingmanID,SerialID,FireAdd
        foreach (string[] row in ReadTable("WingmanData"))
        {
            TPWingman wingman = new TPWingman();
            wingman.wingmanID = ParseInt(row[0]);
            wingman.seriaID = ParseInt(row[1]);
            wingman.fireAdd = ParseFloat(row[2]);

            Dictionary<int, TPWingman> serials;
            if (!m_wingmanInfo.TryGetValue(wingman.wingmanID, out serials))
            {
                serials = new Dictionary<int, TPWingman>();
                m_wingmanInfo.Add(wingman.wingmanID, serials);
            }
            serials[wingman.seriaID] = wingman;
        }

        // ReadWingmanFile adds with Add, so the old entries go first.
        TPCommonManager.s_wingmanInfo.Clear();
        XMLManager.GetInstances().ReadWingmanFile();
    }

    /// <summary>
    /// Reads the player's debris from Debris.xml.
    /// </summary>
    public void OnInitDebrisData()
    {
        // ReadDebrisFile adds with Add, so the old entries go first.
        TPCommonManager.s_debris.Clear();
        XMLManager.GetInstances().ReadDebrisFile();
    }

    /// <summary>
    /// Reads the plane upgrade table into m_planeData.
    /// </summary>
    private void MyPlaneData()
    {
        // PlaneData.txt: PlaneID,Level,FireAdd,ScoreAdd,BombHit,Time,NextMoney
        foreach (string[] row in ReadTable("PlaneData"))
        {
            int planeID = ParseInt(row[0]);
            int level = ParseInt(row[1]);

            TPPlaneData plane;
            if (!m_planeData.TryGetValue(planeID, out plane))
            {
                plane = new TPPlaneData();
                plane.planeID = planeID;
                plane.m_levelMoney = new TPPlaneLevel[MAX_PLANE_LEVEL + 1];
                m_planeData.Add(planeID, plane);
            }

            TPPlaneLevel data = new TPPlaneLevel();
            data.fireAdd = row[2];
            data.scoreAdd = row[3];
            data.bombHit = ParseFloat(row[4]);
            data.time = ParseFloat(row[5]);
            data.nextMoney = row[6];
            plane.m_levelMoney[level] = data;
        }
    }

    /// <summary>
    /// Rows of the CSV text asset Config/name, header skipped, cells trimmed; blank lines are
    /// left out.
    /// </summary>
    private static List<string[]> ReadTable(string name)
    {
        List<string[]> rows = new List<string[]>();
        string text = Resources.Load("Config/" + name).ToString();
        string[] lines = text.Split('\n');

        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length == 0)
            {
                continue;
            }
            string[] cells = line.Split(',');
            for (int j = 0; j < cells.Length; j++)
            {
                cells[j] = cells[j].Trim();
            }
            rows.Add(cells);
        }
        return rows;
    }

    private static int ParseInt(string cell)
    {
        return int.Parse(cell, CultureInfo.InvariantCulture);
    }

    private static float ParseFloat(string cell)
    {
        return float.Parse(cell, CultureInfo.InvariantCulture);
    }
}
