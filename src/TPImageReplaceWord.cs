/*
 * Draws a number string as a row of sprite characters under a parent object, and also draws a row
 * of plane icons. ShowScore picks a per-character size from the type. It then either builds fresh
 * children from the Number prefab after DeleteAllChild clears the old ones, or, in check mode,
 * reuses existing children named create0, create1 and so on. Each placed character then goes to
 * GetImgPosition for its X position. GetFileNameByType supplies the sprite-name prefix that is
 * joined to each character. ShowPlane clears a parent and lines up copies of the Plane prefab
 * leftward.
 */
using UnityEngine;

public class TPImageReplaceWord {

    //设置的数字
    public static void ShowScore(string m_strNums, GameObject m_obj, int m_type, int m_dir, float m_scale, bool check = false)
    {
        // Only the first seven characters are drawn, so 12345678 shows as 1234567.
        if (m_strNums.Length > 7)
            m_strNums = m_strNums.Substring(0, 7);
        string prefix = GetFileNameByType(m_type);
        // Check mode keeps the existing children, so it relies on the createN holders already
        // being there.
        if (!check) DeleteAllChild(m_obj);//新计分
        for (int i = 0; i < m_strNums.Length; i++)
        {
            // A type not listed below keeps Vector3.one as the size, and size.x is also the
            // spacing passed to GetImgPosition.
            Vector3 size = Vector3.one;
            GameObject obj = null, temp = null;
            GameObject objs = null;
            if (m_type == 4 || m_type == 5)//No1
            {
                size = new Vector3(25, 30, 0);
            }
            else if (m_type == 1)
            {
                size = new Vector3(34, 46, 0);
            }
            else if (m_type == 2)
            {
                size = new Vector3(11, 20, 0);
            }
            else if (m_type == 3)
            {
                // Type 3 gives the character m a much wider cell than other characters.
                if (m_strNums[i].ToString() == "m")
                    size = new Vector3(195, 66, 0);
                else
                    size = new Vector3(53, 68, 0);
            }
            else if (m_type == 6)//bs
            {
                size = new Vector3(14, 18, 0);
            }
            else if (m_type == 7)
            {
                size = new Vector3(24, 34, 0);
            }
            else if (m_type == 8)
            {
                size = new Vector3(18, 28, 0);
            }
            else if (m_type == 9)
            {
                size = new Vector3(15, 21, 0);
            }
            else if (m_type == 0)
            {
                size = new Vector3(19, 27, 0);
            }
            else if (m_type == 11)//连击数
            {
                size = new Vector3(31, 37, 0);
            }
            // Slot i needs a child named create plus i, holding one child per possible character;
            // if FindChild returns null, reading .gameObject throws.
            if (check)
            {
                temp = m_obj.transform.FindChild("create" + i).gameObject;
                temp.SetActive(true);
                for (int j = 0; j < temp.transform.childCount; j++)
                {
                    obj = temp.transform.GetChild(j).gameObject;
                    obj.transform.localScale = new Vector3(size.x * m_scale, size.y * m_scale, 0);//设置子物体大小
                    // The child whose name equals the bare character is placed; every other child
                    // is pushed to x 10000, so only one shows in the slot.
                    if (m_strNums[i].ToString() == obj.name)
                    {
                        GetImgPosition(obj, i, m_strNums.Length, m_type, m_dir, m_scale, size.x);
                    }
                    else { obj.transform.localPosition = new Vector3(10000, 0, 100); }
                }
            }
            else
            {
                //实例化模板
                objs = Resources.Load("Prefabs/Number/Number") as GameObject;
                if (null == objs)
                    continue;
                UISprite uisprite = objs.GetComponent<UISprite>();
                // The sprite name is set on the loaded prefab before Instantiate, so the clone
                // starts with prefix plus character; type 1 with digit 5 gives by5.
                uisprite.spriteName = prefix + m_strNums[i];
                obj = Object.Instantiate(objs) as GameObject;
                obj.gameObject.name = prefix + m_strNums[i];
                obj.transform.parent = m_obj.transform;
                obj.transform.localScale = size * m_scale;
                GetImgPosition(obj, i, m_strNums.Length, m_type, m_dir, m_scale, size.x);
            }
        }

    }
    //获得坐标位置
    public static void GetImgPosition(GameObject m_scoreObj, int m_case, int m_count, int m_type, int m_dir, float m_scale, float m_x,bool check=false)
    {
        // Places one item along X with spacing m_x * m_scale at z -10. A single item is centred at
        // 0, and an m_dir other than 1, 2 or 3 leaves the position untouched.
        if (m_count == 1)
        {
            m_scoreObj.transform.localPosition = new Vector3(0, 0, -10);
        }
        else if (m_dir == 1)
        {
            // Direction 1 grows rightward from 0: with spacing 19, three items sit at 0, 19 and
            // 38.
            m_scoreObj.transform.localPosition = new Vector3(0 + m_case * m_x * m_scale, 0, -10);
        }
        else if (m_dir == 2)
        {
            // Direction 2 centres the row. An even count of 4 with spacing 19 gives -38, -19, 0
            // and 19, using integer m_count / 2. An odd count of 3 gives -19, 0 and 19.
            if (m_count % 2 == 0)
            {
                m_scoreObj.transform.localPosition = new Vector3(0 - (m_count / 2 - m_case) * m_x * m_scale, 0, -10);
            }
            else
            {
                m_scoreObj.transform.localPosition = new Vector3((m_case - ((m_count - 1) / 2)) * m_x * m_scale, 0, -10);
            }
        }
        else if (m_dir == 3)
        {
            // Direction 3 ends the row at 0: a count of 3 with spacing 19 gives -38, -19 and 0.
            m_scoreObj.transform.localPosition = new Vector3(0 - (m_count - (m_case + 1)) * m_x * m_scale, 0, -10);
        }
    }

    //根据类型获得图片前缀
    public static string GetFileNameByType(int m_type)
    {
        // Types outside the switch, such as 10, return the empty string, so the sprite name is the
        // bare character, as for type 11.
        string m_path = string.Empty;
        switch (m_type)
        {
            case 1:
                m_path = "by";
                break;
            case 2:
                m_path = "wl";
                break;
            case 3:
                m_path = "bbw";
                break;
            case 4:
                m_path = "bbo";
                break;
            case 5:
                m_path = "bbb";
                break;
            case 6:
                m_path = "bs";
                break;
            case 7:
                m_path = "a";
                break;
            case 8:
                m_path = "b";
                break;
            case 9:
                m_path = "hs";
                break;
            case 0:
                m_path = "l";
                break;
            case 11:
                m_path = "";
                break;
        }
        return m_path;
    }

    //删除所有子物体
    public static void DeleteAllChild(GameObject m_obj)
    {
        if (m_obj.transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // stable while this loop runs.
            for (int i = 0; i < m_obj.transform.childCount; i++)
                GameObject.Destroy(m_obj.transform.GetChild(i).gameObject);
        }
    }

    //字体调用
    public static void ShowPlane(GameObject parentObj,int icount,int planeId)
    {
        // Old icons are cleared before the count check, so an icount of 0 or less just empties the
        // parent.
        DeleteAllChild(parentObj);
        if (icount <= 0) return;
        string name = string.Empty;
        // A planeId other than 101 to 103 leaves the sprite name empty.
        switch (planeId)
        {
            case 101:
                name = "comm0028";
                break;
            case 102: 
                name = "comm0029";
                break;
            case 103: 
                name = "comm0030";
                break;
        }
        for (int i = 0; i < icount; i++)
        {
            //实例化模板
            GameObject objs = Resources.Load("Prefabs/Number/Plane") as GameObject;
            if (null == objs)
                continue;
            // The prefab's own scale is read before parenting and written back after, because
            // assigning parent adjusts local scale to keep the world size.
            Vector3 scale = objs.transform.localScale;
            UISprite uisprite = objs.GetComponent<UISprite>();
            uisprite.spriteName =name;
            GameObject obj = Object.Instantiate(objs) as GameObject;
            obj.gameObject.name = name;
            obj.transform.parent = parentObj.transform;
            obj.transform.localScale = scale;
            // Icons step 70 units leftward, so three icons sit at 0, -70 and -140.
            if (icount == 1)
                obj.transform.localPosition = new Vector3(0, 0, 0);
            else
                obj.transform.localPosition = new Vector3(0 - (i) * 70, 0, 0);
        }
    }
}
