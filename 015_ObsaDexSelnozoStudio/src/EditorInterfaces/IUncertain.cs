namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
	/// <summary>
	/// interface to be used on models that can verify their data
	/// is valid.  For example, something whose data is set and then
	/// should only be used after a call to something like Update()
	/// which verifies the data is valid first (and possibly updates
	/// it if need be)
	/// </summary>
    public interface IUncertain
    {
    	/// <summary>
    	/// Models should be used only while IsReady is true, that is after their data has been
    	/// checked.
    	/// </summary>
    	bool IsReady { get; }
    }
}
