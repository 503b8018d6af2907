namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	/// <summary>
	/// Ids that name no object.
	/// </summary>
	public static class ReservedObjectId
	{
		public static readonly ObjectId NonObjectId = new ObjectId(-1);
	}
}
