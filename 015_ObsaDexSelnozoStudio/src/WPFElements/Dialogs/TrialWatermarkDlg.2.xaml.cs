/*
 * Dialog result and tracking-event codes; CancelProduction is 0, so a default-valued result reads
 * as cancel, and the events run 0 to 5.
 */
using System.Windows;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace WPFElements.Dialogs
{
	public enum TrialWatermarkDlgResult
	{
		CancelProduction = 0,
		ProduceWithoutWatermark,
		ProduceWithWatermark
	}

	public enum TrialWatermarkTrackerbirdEvent
	{
		DlgOpenCount = 0,
		DlgOpenOnline,
		DlgOpenOffline,
		DlgExitCancel,
		DlgExitWithWmark,
		DlgExitWithoutWmark
	}
}
