/*
 * Records a global time and offset along with the media, track and keyframe ids involved.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	public struct SnapContext
	{
		public long GlobalTime { get; set; }

		public long Offset { get; set; }

		public ObjectId MediaId { get; set; }

		public ObjectId TrackId { get; set; }

		public ObjectId KeyframeId { get; set; }
	}
}
