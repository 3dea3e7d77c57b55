/// <summary>
/// Every screen that TPUIManager can open, one prefab each.
/// </summary>
public enum E_UIType
{
    NONE,
    LOGINUI,
    LOADUI,
    MAINUI,
    FIGHTUI,
    REVIVEUI,
    GAMEENDUI,
    PROPUI,
    SETUI,
    PLAYER,
    BUYGOLDUI,
    TOPUI,
    AWARDUI,
    QUITUI,
    BUYDIAMONDUI,
    WINGMAN,
    BOSSUI,
    BOSSENDUI,
    BuyDebris,
    RECONNECTION,
    UPMENU,
    RANKMENU,
    TYRANTMENU,
    PROMPTSHOWUI,
    EVERYDAYLOGIN,
    INPUTNAME,
    BUYBOOM,
    PARSEUI
}
