using System.Collections.Generic;

/// <summary>
/// The Google Drive clients and item iterators that the native side holds by handle: a handle
/// points at a random key into one of these maps. Static and unsynchronized.
/// </summary>
class GlobalObjs
{
    // handle array of libraries. this is to be used ONLY from C++. DO NOT USE outside C++.
    public static IDictionary<int, DrariZo.GoogleDriveLib> _GCLibMap = new Dictionary<int, DrariZo.GoogleDriveLib>();

    public static IDictionary<int, DrariZo.DriveItemIterator> _GCIteratorMap = new Dictionary<int, DrariZo.DriveItemIterator>();
}
