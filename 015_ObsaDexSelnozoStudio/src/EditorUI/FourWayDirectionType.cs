/*
 * Four directions; default(FourWayDirectionType) is Left, with value 0.
 */
namespace ObsaDex.SelnozoStudio.EditorUI
{
	public enum FourWayDirectionType
	{
		Left,
		Right,
		Up,
		Down
	}
}
