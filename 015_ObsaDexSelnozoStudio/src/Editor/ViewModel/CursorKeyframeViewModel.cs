/*
 * Presents a cursor-effect keyframe to the view, reusing the duration keyframe base and adding a
 * command that asks the keyframe modifier to remove keyframes of this type from the parent media.
 */
using System.Windows.Input;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;


namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public class CursorKeyframeViewModel : DurationKeyframeViewModel
	{
		public CursorKeyframeViewModel(IKeyframeModifier keyframeModifier, IKeyframeHost keyframeHost, IPixelsPerFrameProvider pixelsPerFrameProvider)
			: base(KeyframeType.CursorEffect, keyframeModifier, keyframeHost, pixelsPerFrameProvider)
		{
		}

		private ICommand _removeAllCursorKeyframesOnMediaCommand;
		private void RemoveAllCursorKeyframesOnMedia()
		{
			// KeyframeType is the base's readonly field, fixed to CursorEffect by the constructor,
			// so that type is what the modifier receives.
			KeyframeModifier.RemoveAllKeyframesFromMedia(ParentMediaId, KeyframeType);
		}

		public ICommand RemoveAllCursorKeyframesOnMediaCommand
		{
			get
			{
				if(_removeAllCursorKeyframesOnMediaCommand == null)
				{
					_removeAllCursorKeyframesOnMediaCommand = new RelayCommand(RemoveAllCursorKeyframesOnMedia, () => { return true; });
				}
				return _removeAllCursorKeyframesOnMediaCommand;
			}
		}
	}
}
