/// <summary>
/// Banner placement choice; ZAdsMgr.ShowBanner acts only on BOTTOM_BANNER.
/// </summary>
public enum BANNER_TYPE
{
    BOTTOM_BANNER
}
