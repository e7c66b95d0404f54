public class ZNotificationMgr : ZSingleton<ZNotificationMgr>
{
}
