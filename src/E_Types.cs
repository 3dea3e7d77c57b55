/// <summary>
/// Scene indices; the start scene is level 0.
/// </summary>
public enum E_SCENETYPE
{
    START = 0,
    MAINUI = 1
}

/// <summary>
/// What TPUIManager.SetIntPlayerPrefs changes: lives, gold or bombs.
/// </summary>
public enum E_PlayCount
{
    E_LIVECOUNT = 1,
    E_GOLDCOUNT = 2,
    E_SKILLCOUNT = 3
}

public enum E_AnimationType
{
    Idle,
    Attack,
    Attack1,
    Attack2,
    Born,
    Death
}

public enum E_WrapMode
{
    Once,
    Loop,
    PingPong
}

public enum E_HurtFlashType
{
    Count,
    Itween
}

public enum E_StartWeaponType
{
}
