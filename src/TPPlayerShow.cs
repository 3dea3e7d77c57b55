/*
 * Shows the player plane selected in TPCommonManager among the m_player objects and attaches the
 * equipped pet to it. Start shows the current plane at once and subscribes OnChangePlane to
 * TPMainUI.eventPlaneChange. Each change hides the other planes and shows the match either
 * immediately (type 0) or after 0.6 seconds through ShowPlane. Pet prefabs are loaded per id into
 * a static cache, which OnDestroy clears when it unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TPPlayerShow : MonoBehaviour {

    /// <summary>
    /// The cache is static, so every instance shares it. A failed load is cached as null and is not
    /// retried until OnDestroy clears the cache.
    /// </summary>
    private static Dictionary<int, Object> m_objs = new Dictionary<int, Object>();
    public GameObject[] m_player;
    private int m_planeID;
    void Start()
    {
        OnChangePlane((int)TPCommonManager.s_MySelectPlaneId, 0);
        TPMainUI.eventPlaneChange += OnChangePlane;
    }

    private void OnCreatePet(Transform clone) 
    {
        int petId = 0;

        // A pet id of 0, including a missing FightPet key, means no pet. The plane also needs both
        // an anchor1 and an anchor2 child to get one.
        if ((petId = PlayerPrefs.GetInt("FightPet", 0)) != 0)
        {
            Transform anchor1 = clone.FindChild("anchor1");
            Transform anchor2 = clone.FindChild("anchor2");
            if (anchor1 != null && anchor2 != null)
            {
                OnCreatePet(anchor1, anchor2, petId);
            }
        }
    }
    private void OnCreatePet(Transform anchor1, Transform anchor2, int id)
    {
        Object obj = null;
        if (!m_objs.TryGetValue(id, out obj))
        {
             obj = Resources.Load("Prefabs/Plane/PlayerPlane/UIBullet/PetPlane" + id);
             m_objs.Add(id, obj);
        }
        if (obj == null)
        {
            return;
        }

        // The previous pet under each anchor is destroyed before one new copy is made per anchor.
        if (anchor1.childCount > 0)
        {
            Transform trans = anchor1.GetChild(0);
            if (trans != null)
            {
                DestroyObject(trans.gameObject);
            }
            Transform trans2 = anchor2.GetChild(0);
            if (trans2 != null)
            {
                DestroyObject(trans2.gameObject);
            }
        }
        GameObject target = OnInstantiatePet(obj, id, anchor1);
        // This is string concatenation, not addition: plane 101 with pet 5 gives an1:1015.
        target.name = "an1:" + m_planeID+id;
        GameObject target2 = OnInstantiatePet(obj, id, anchor2);
        target2.name = "an2:" + m_planeID+id;
    }

    private GameObject OnInstantiatePet(Object temp, int id, Transform anchor)
    {
        GameObject tartget = Instantiate(temp) as GameObject;
        // Local scale and position are saved and restored because assigning parent keeps world
        // values; rotation is reset to identity.
        Vector3 scale = tartget.transform.localScale;
        Vector3 pos = tartget.transform.localPosition;
        tartget.transform.parent = anchor;
        tartget.transform.localScale = scale;
        tartget.transform.localRotation = new Quaternion(0, 0, 0, 1);
        tartget.transform.localPosition = pos;
        return tartget;
    }


    private void IsShowPlane(bool flag)
    {
        transform.parent.gameObject.SetActive(flag);
        if (flag)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject target = transform.GetChild(i).gameObject;
                if (target.activeSelf)
                {
                    OnCreatePet(target.transform);
                }
            }
        }
    }

    private void OnChangePlane(int id, int type)//展示飞机
    {
        if (m_player.Length <= 0) return;
        // A plane still waiting to show is dropped for the new one.
        StopAllCoroutines();
        m_planeID = id;
        for (int i = 0; i < m_player.Length; i++)
        {
            GameObject temp = m_player[i];
            // The id is the last three characters of each plane object's name, so Plane101 gives
            // 101 and every m_player name must end in three digits.
            if (OnGetID(temp.name,3) == id)
            {
                if (type == 0)
                {
                    temp.SetActive(true);
                    OnCreatePet(temp.transform);
                }
                else
                {
                    StartCoroutine(ShowPlane(temp));
                }
            }
            else
            {
                temp.SetActive(false);
            }
        }
    }

    IEnumerator ShowPlane(GameObject temp)
    {
        yield return new WaitForSeconds(.6f);
        temp.SetActive(true);
        OnCreatePet(temp.transform);
    }

    private void OnOperWeapon(GameObject obj, E_StartWeaponType type)
    {
        Transform tf = obj.transform.Find("LV1");
        for (int i = 0; i < tf.childCount; i++)
        {
            TPWeaponMotion tp = tf.GetChild(i).GetComponent<TPWeaponMotion>();
            if (tp == null)
            {
                return;
            }
        }
    }

    int OnGetID(string name, int len)
    {
        // int.Parse throws if those characters are not digits, and Substring throws if the name is
        // shorter than len.
        return int.Parse(name.Substring(name.Length - len));
    }

    void OnDestroy()
    {
        TPMainUI.eventPlaneChange -= OnChangePlane;
        TPCommonManager.s_TPGameManager.OnRemoveType(E_UIType.PLAYER);
        m_objs.Clear();
    }
}
