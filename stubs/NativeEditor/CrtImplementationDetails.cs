// Stands in for the native part of the C++/CLI runtime's CrtImplementationDetails (its module
// start-up state), which the compiler links into every mixed assembly.

namespace CrtImplementationDetails
{
    public struct LanguageSupport { }
    public struct GCRootString { }
    public struct Progress
    {
        public enum State { NotStarted, Started, Finished }
    }
}

public enum __enative_startup_state { __uninitialized, __initializing, __initialized }
