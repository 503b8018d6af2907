/*
 * Pairs a dragged object's id and track id with its starting time and drag kind.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	public struct SnapDragContext
	{
		public ObjectId ObjectId { get; set; }

		public ObjectId TrackId { get; set; }

		public long InitialTime { get; set; }

		public SnapDragContextType DragContextType;
	}
}
