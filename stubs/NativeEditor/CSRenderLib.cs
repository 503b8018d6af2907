// Stands in for the native CSRenderLib declarations of the editor host: opaque structs passed by pointer.

namespace CSRenderLib
{
    public enum ConfigType {  }
}
