/*
 * Carries the keyframe and media ids plus the kind of double-click context.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	public struct DCContext
	{
		public ObjectId KeyframeId { get; set; }

		public ObjectId MediaId { get; set; }

		public DoubleClickContextType DoubleClickContextType;
	}	
}
