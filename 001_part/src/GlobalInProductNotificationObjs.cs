using System.Collections.Generic;
using System.Linq;
using TSInProductNotifications;
using System.Security.Permissions;

/// <summary>
/// Static and unsynchronized Dictionary; adding a key already present throws ArgumentException, and
/// a missing key throws on lookup.
/// </summary>
class GlobalObjsInProductNotification
{
    // handle array of libraries. this is to be used ONLY from C++. DO NOT USE outside C++.
    // static Map
    public static System.Collections.Generic.IDictionary<int, TSInProductNotifications.InProductNotifcations> _GIPNLibMap = new System.Collections.Generic.Dictionary<int, TSInProductNotifications.InProductNotifcations>();
}

/// <summary>
/// Holds a raw native callback pointer and never frees it, so the native object must stay alive for
/// as long as this adapter can be called.
/// </summary>
public class IInProuductNotifcationsAdapter : InProductNotifications.IInProductNotificationsCallback
{
    protected unsafe IInProductCallback* m_pCallback;

    //Constructor.
    public unsafe IInProuductNotifcationsAdapter(IInProductCallback* pCallback) {
        m_pCallback = pCallback;
    }
}
