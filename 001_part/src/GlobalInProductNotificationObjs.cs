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

    // Each call goes to the native callback's virtual functions, in the interface's order.
    public unsafe void OnMessagesUpdated(int nMessageCount) {
        ((delegate* unmanaged[Thiscall]<IInProductCallback*, int, void>)m_pCallback->vtable[0])(m_pCallback, nMessageCount);
    }

    public unsafe void OnPopupClosed() {
        ((delegate* unmanaged[Thiscall]<IInProductCallback*, void>)m_pCallback->vtable[1])(m_pCallback);
    }

    public unsafe void OnClickShowMoreBtn() {
        ((delegate* unmanaged[Thiscall]<IInProductCallback*, void>)m_pCallback->vtable[2])(m_pCallback);
    }
}
