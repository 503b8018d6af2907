/*
 * Creates, drives and frees the native host's in-product notification objects. Create builds one
 * from the callback adapter and the strings, stores it under a fresh random key, and gives the
 * host a pointer to that key. Startup, ShowPopup and Shutdown all go through
 * InProductNotificationsCall, which looks the key up. Free removes the entry and releases the key,
 * so a handle is usable only between its Create and its Free.
 */
using System;

/// <summary>
/// The in-product notifications bridge the native host calls, in the Google Drive bridges' pattern:
/// the handle is a heap int holding a random key into _GIPNLibMap, strings are native, an unknown
/// handle returns -1 and success 0.
/// </summary>
internal partial class Module1
{
    internal static unsafe int InProductNotificationsCreate(
        void** ppHandle, IInProductCallback* pCallback, char* pstrRegRoot, char* pstrEndPoint,
        char* pstrCollection, char* pstrDataPath, char* pstrDefaultAvatar, char* pstrAvatar,
        int nLanguage, char* pstrAccountHandle, char* pstrDisplayName)
    {
        // Each char* is read up to its first null character into a new managed string, so the
        // object keeps no pointer into the host's buffers.
        TSInProductNotifications.InProductNotifcations ipn = new(
            new IInProuductNotifcationsAdapter(pCallback), new string(pstrRegRoot), new string(pstrEndPoint),
            new string(pstrCollection), new string(pstrDataPath), new string(pstrDefaultAvatar),
            new string(pstrAvatar), nLanguage, new string(pstrAccountHandle), new string(pstrDisplayName));

        var mapKey = (int*)@new((uint)sizeof(int));
        var rand   = new Random();
        int rndKey;
        // Random.Next gives a non-negative int, and a key already in the map is drawn again, so
        // two live handles never share a key.
        do
        {
            rndKey = rand.Next();
            *mapKey = rndKey;
        } while (GlobalObjsInProductNotification._GIPNLibMap.ContainsKey(rndKey));

        *ppHandle = mapKey;

        GlobalObjsInProductNotification._GIPNLibMap[*mapKey] = ipn;

        return 0;
    }

    internal static unsafe int InProductNotificationsFree(void** ppHandle)
    {
        int* mapKey = (int*)*ppHandle;

        // Remove does nothing for a key that is not in the map, and Free still returns 0.
        GlobalObjsInProductNotification._GIPNLibMap.Remove(*mapKey);

        delete(mapKey);

        return 0;
    }

    internal static unsafe int InProductNotificationsStartup(void* pHandle)
    {
        return InProductNotificationsCall(pHandle, ipn => ipn.Startup());
    }

    internal static unsafe int InProductNotificationsShowPopup(void* pHandle, int xSrc, int ySrc, int wSrc, int hSrc)
    {
        return InProductNotificationsCall(pHandle, ipn => ipn.ShowPopup(xSrc, ySrc, wSrc, hSrc));
    }

    internal static unsafe int InProductNotificationsShutdown(void* pHandle)
    {
        return InProductNotificationsCall(pHandle, ipn => ipn.Shutdown());
    }

    private static unsafe int InProductNotificationsCall(void* pHandle, Action<TSInProductNotifications.InProductNotifcations> call)
    {
        TSInProductNotifications.InProductNotifcations ipn;

        if (!GlobalObjsInProductNotification._GIPNLibMap.TryGetValue(*(int*)pHandle, out ipn))
            return -1;

        call(ipn);

        return 0;
    }
}
