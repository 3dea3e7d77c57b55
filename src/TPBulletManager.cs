using UnityEngine;

/// <summary>
/// Owns the fight's loaded bullet assets; MyUnLoad frees them when the player leaves a fight.
/// </summary>
public class TPBulletManager
{
    private static TPBulletManager s_instance;

    public static TPBulletManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new TPBulletManager();
            }
            return s_instance;
        }
    }

    public void MyUnLoad()
    {
        Resources.UnloadUnusedAssets();
    }
}
