/*
 * On click, clears the shared upgrade reply, starts the upgrade request, waits two seconds, then
 * prints the reply's result or a fallback message if none arrived.
 */
using UnityEngine;
using System.Collections;

public class TPPlaneUpgradeButtonHandle : MonoBehaviour {

    IEnumerator OnClick()
    {
        TPCommonManager.s_planeUpgrade = null;

        StartCoroutine(NetManager.OnGetInstances().MyPlaneUpgrade(126, 101));

        yield return new WaitForSeconds(2.0f);

        print("sss");

        if (TPCommonManager.s_planeUpgrade != null)
        {
            print(TPCommonManager.s_planeUpgrade.result);
        }
        else
        {
            print("网络连接超时！");
        }
    }
}
