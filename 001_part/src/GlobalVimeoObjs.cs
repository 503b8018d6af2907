using System;
using System.Collections.Generic;
using System.Linq;
using VimeoAPI;
using System.Security.Permissions;

/// <summary>
/// The map is a plain static Dictionary with no locking, so concurrent adds or removes from several
/// native threads can corrupt it.
/// </summary>
class GlobalVimeoObjs
{
    // handle array of libraries. this is to be used ONLY from C++. DO NOT USE outside C++.
    // static Map
    public static System.Collections.Generic.IDictionary<int, VimeoAPI.Vimeo> _GCLibMap = new System.Collections.Generic.Dictionary<int, VimeoAPI.Vimeo>();
}

public class IVimeoProgressAdapter : IProgress
{
    /// <summary>
    /// Raw native pointer; this adapter neither owns nor frees it.
    /// </summary>
    protected unsafe IVimeoProgress* m_pProgress;

    //Constructor.
    public unsafe IVimeoProgressAdapter(IVimeoProgress* pProgress)
    {
        m_pProgress = pProgress;
    }
}
