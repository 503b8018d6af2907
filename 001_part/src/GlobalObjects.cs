using System.Collections.Generic;

/// <summary>
/// The YouTube clients that the native side holds by handle: a handle points at a random key into
/// this map. Static and unsynchronized.
/// </summary>
class GlobalObjects
{
    // handle array of libraries. this is to be used ONLY from C++. DO NOT USE outside C++.
    public static IDictionary<int, YouTubeV3.YouTube> _GCInstanceMap = new Dictionary<int, YouTubeV3.YouTube>();
}
