// Stand-in for DataEye analytics: each call logs one line.
using UnityEngine;

/// <summary>
/// Each method here only writes a log line and sends nothing, unlike the DataEye SDK, which reports
/// these events to its analytics service.
/// </summary>
public class DCAgent
{
    public static void onPause()
    {
        Debug.Log("DCAgent.onPause");
    }

    public static void onResume()
    {
        Debug.Log("DCAgent.onResume");
    }
}

public class DCItem
{
    public static void get(string itemId, string itemType, int count, string reason)
    {
        Debug.Log("DCItem.get " + itemId + " " + itemType + " " + count + " " + reason);
    }

    public static void consume(string itemId, string itemType, int count, string reason)
    {
        Debug.Log("DCItem.consume " + itemId + " " + itemType + " " + count + " " + reason);
    }
}

public class DCCoin
{
    public static void gain(string reason, string coinType, long gain, long total)
    {
        Debug.Log("DCCoin.gain " + reason + " " + coinType + " " + gain + " " + total);
    }

    public static void lost(string reason, string coinType, long lost, long total)
    {
        Debug.Log("DCCoin.lost " + reason + " " + coinType + " " + lost + " " + total);
    }
}

public class DCVirtualCurrency
{
    public static void onChargeOnlySuccess(double amount, string currency, string payType)
    {
        Debug.Log("DCVirtualCurrency.onChargeOnlySuccess " + amount + " " + currency + " " + payType);
    }
}

public class DCLevels
{
    public static void begin(int levelId, string levelName)
    {
        Debug.Log("DCLevels.begin " + levelId + " " + levelName);
    }
}
