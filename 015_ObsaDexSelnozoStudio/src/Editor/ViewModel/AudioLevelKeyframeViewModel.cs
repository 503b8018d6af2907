/*
 * Presents an audio-level keyframe to the view, adding a section height provider and a command
 * that asks the keyframe modifier to remove keyframes of this type from the parent media.
 */
using System.Windows.Input;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;


namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public class AudioLevelKeyframeViewModel : DoubleKeyframeViewModel
	{
		/// <summary>
		/// Set only in the constructor; nothing in this class reads it.
		/// </summary>
		public ISectionHeightProvider SectionHeightProvider
		{
			get; private set;
		}
		public AudioLevelKeyframeViewModel(IKeyframeModifier keyframeModifier, IKeyframeHost keyframeHost, IPixelsPerFrameProvider pixelsPerFrameProvider, ISectionHeightProvider sectionHeightProvider)
			: base(KeyframeType.AudioLevel, keyframeModifier, keyframeHost, pixelsPerFrameProvider)
		{
			SectionHeightProvider = sectionHeightProvider;
		}

		private ICommand _removeAllAudioKeyframesOnMediaCommand;
		private void RemoveAllAudioKeyframesOnMedia()
		{
			KeyframeModifier.RemoveAllKeyframesFromMedia(ParentMediaId, KeyframeType);
		}

		public ICommand RemoveAllAudioKeyframesOnMediaCommand
		{
			get
			{
				if(_removeAllAudioKeyframesOnMediaCommand == null)
				{
					// Built on first read and reused on later reads; its can-execute lambda
					// returns true unconditionally.
					_removeAllAudioKeyframesOnMediaCommand = new RelayCommand(RemoveAllAudioKeyframesOnMedia, () => { return true; });
				}
				return _removeAllAudioKeyframesOnMediaCommand;
			}
		}
	}
}
