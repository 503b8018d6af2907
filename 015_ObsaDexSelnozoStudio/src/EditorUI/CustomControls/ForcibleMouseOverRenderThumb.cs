/*
 * Extends the WPF Thumb with a single bool dependency property, ForcerMouseOverRender, which
 * defaults to false. The class itself adds no behaviour, so any effect comes from styles or code
 * that read the property.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
    public class ForcibleMouseOverRenderThumb: Thumb
	{
		public ForcibleMouseOverRenderThumb()
		{
		}

        public static readonly DependencyProperty ForcerMouseOverRenderProperty = DependencyProperty.Register("ForcerMouseOverRender", typeof(bool), typeof(ForcibleMouseOverRenderThumb), new PropertyMetadata(false));
        public bool ForcerMouseOverRender
        {    
            get { return (bool)GetValue(ForcerMouseOverRenderProperty); }
            set { SetValue(ForcerMouseOverRenderProperty, value); }
        }
	}
}
