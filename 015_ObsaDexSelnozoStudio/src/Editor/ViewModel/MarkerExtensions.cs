/*
 * Looks up a marker view model in a collection by its marker id, returning null when none matches.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public static class MarkerExtensions
	{
		public static MarkerViewModel MarkerWithId(this ObservableCollection<MarkerViewModel> collec, ObjectId markerId)
		{
			return collec.FirstOrDefault(x => x.MarkerId == markerId);
		}
	}
}
