using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// Requests to the rank server that no screen sends itself: plane upgrade and score upload.
/// Lazily created singleton, like XMLManager.
/// </summary>
public class NetManager
{
    private static NetManager s_netManager = null;

    private string m_planeUpgradeUrl = "planeUpgrade.htm";
    private string m_uploadScoreUrl = "uploadScore.htm";

    public NetManager() { }

    /// <summary>
    /// 获取实例
    /// </summary>
    public static NetManager OnGetInstances()
    {
        if (s_netManager == null)
        {
            s_netManager = new NetManager();
        }
        return s_netManager;
    }

    /// <summary>
    /// 飞机升级：the answer goes to TPCommonManager.s_planeUpgrade; on error it stays as it was.
    /// </summary>
    public IEnumerator MyPlaneUpgrade(int userId, int planeId)
    {
        WWWForm wwwfrom = new WWWForm();
        wwwfrom.AddField("userId", userId);
        wwwfrom.AddField("planeId", planeId);
        WWW www = new WWW(TPCommonManager.s_loginBaseUrl + m_planeUpgradeUrl, wwwfrom);

        yield return www;

        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            TPCommonManager.s_planeUpgrade = JsonMapper.ToObject<TPPlaneUpgrade>(www.text);
        }
    }

    /// <summary>
    /// 上传分数：onDone gets the player's rank answer, or null when the request failed.
    /// </summary>
    public IEnumerator MyUploadScore(string name, int score, int planeId, System.Action<TPPlayerInfo> onDone)
    {
        WWWForm wwwfrom = new WWWForm();
        wwwfrom.AddField("name", name);
        wwwfrom.AddField("score", score);
        wwwfrom.AddField("plane", planeId);
        WWW www = new WWW(TPCommonManager.s_loginBaseUrl + m_uploadScoreUrl, wwwfrom);

        yield return www;

        TPPlayerInfo info = null;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            info = JsonMapper.ToObject<TPPlayerInfo>(www.text);
        }

        if (onDone != null)
        {
            onDone(info);
        }
    }
}
