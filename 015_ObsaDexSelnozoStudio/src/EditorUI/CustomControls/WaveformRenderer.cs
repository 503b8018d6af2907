/*
 * Draws a media view model's waveform as a filled shape that is rebuilt only when needed and
 * otherwise only rescaled. When DataContext becomes a MediaViewModel, the control subscribes to
 * its waveform-changed weak event. UpdateImage asks WaveformDataHelper for a new frozen geometry
 * and records the start frame and duration it was built for. ArrangeOverride stores the final
 * size, rebuilds on first layout or when the viewport has moved, then has TransformPath stretch
 * the geometry to the viewport. OnRender draws it either flipped onto the bottom edge or mirrored
 * about a center line.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor;
using ViewModel = ObsaDex.SelnozoStudio.Editor.ViewModel;
using WeakEventManagers = ObsaDex.SelnozoStudio.Editor.WeakEventManagers;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
	/// <summary>
	/// Renders a media clip's waveform on a UIElement. No scaling is is performed during actual drawing. Instead, the waveform geometry is pulled into a RetainedMode
	/// and then rendered at the scale specified by the IPixelsPerFrameProvider. (The side effect of pulling it into a retained mode is that the geometry must not change or 
	/// it will be reloaded)
	/// </summary>
	public class WaveformRenderer : FrameworkElement, IWeakEventListener
	{
		#region Private Fields

		private double _renderHeight;
		private double _renderWidth;

		private ViewModel.MediaViewModel _viewModel;
		private Geometry _geometry;
		/// <summary>
		/// Start frame and duration of the last built geometry; WaveformViewportChanged compares
		/// them with the view model.
		/// </summary>
		private long _waveformStartFrame;
		private long _waveformRenderDuration;

		/// <summary>
		/// Frozen copy of Fill; while it is null, UpdateImage builds nothing, so the control stays
		/// blank.
		/// </summary>
		private Brush _frozenFill;
		private Pen _thePen;

		#endregion

		#region Public Constructors

		public WaveformRenderer()
		{
			DataContextChanged += WaveformRendererDataContextChanged;
		}

		/// <summary>
		/// Detaches from the view model's event when the control is collected.
		/// </summary>
		~WaveformRenderer()
		{
			if (_viewModel != null)
			{
				WeakEventManagers.WaveformDataChangedManager.RemoveListener(_viewModel, this);
			}
		}

		#endregion

		#region IWeakEventListener implementation

		/// <summary>
		/// Only the waveform-data manager's events are handled; returning false tells any other
		/// manager the event was not consumed.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof (WeakEventManagers.WaveformDataChangedManager))
			{
				MediaViewModelWaveformChanged(sender, e);
				return true;
			}

			return false;
		}

		#endregion

		#region Private Properties

		private double PixelsPerFrame
		{
			get { return _viewModel.PixelsPerFrameProvider.PixelsPerFrame; }
		}

		/// <summary>
		/// Example: stored start 100 and duration 50, view model start 100 and end 160 gives
		/// duration 60, so this returns true.
		/// </summary>
		private bool WaveformViewportChanged()
		{
			return _viewModel.WaveformStartTime != _waveformStartFrame ||
				   (_viewModel.WaveformEndTime - _viewModel.WaveformStartTime) != _waveformRenderDuration;
		}

		#endregion

		#region Implementation of FrameworkElement

		/// <summary>
		/// Detaches from the old view model before attaching to the new one; a DataContext that is
		/// not a MediaViewModel leaves _viewModel null and no listener.
		/// </summary>
		private void WaveformRendererDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (_viewModel != null)
			{
				WeakEventManagers.WaveformDataChangedManager.RemoveListener(_viewModel, this);
			}

			_viewModel = DataContext as ViewModel.MediaViewModel;
			if (_viewModel != null)
			{
				WeakEventManagers.WaveformDataChangedManager.AddListener(_viewModel, this);
			}
		}

		private void MediaViewModelWaveformChanged(object sender, EventArgs e)
		{
			// While clip speed is being changed and the start and duration are unchanged, the
			// current geometry is kept rather than rebuilt.
			var nonLinearChange = _viewModel.IsModifyingClipSpeed && !WaveformViewportChanged();

			if (!nonLinearChange)
			{
				UpdateImage();
			}
		}

		#endregion

		#region Fill DP

		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(WaveformRenderer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnFillChanged));

		private static void OnFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var thisWaveform = d as WaveformRenderer;
			if (thisWaveform == null) return;

			// Null when Fill is null, which also stops UpdateImage from building geometry.
			thisWaveform._frozenFill = thisWaveform.Fill != null ? thisWaveform.Fill.GetAsFrozen() as Brush : null;
			thisWaveform.InvalidateVisual();
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float")]
		public Brush Fill
		{
			get { return (Brush) GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}

		#endregion

		#region CenterLineFill

		public static readonly DependencyProperty CenterLineFillProperty = DependencyProperty.Register("CenterLineFill", typeof(Brush), typeof(WaveformRenderer), new PropertyMetadata(null, OnCenterLineFillChanged));

		public Brush CenterLineFill
		{
			get { return (Brush) GetValue(CenterLineFillProperty); }
			set { SetValue(CenterLineFillProperty, value); }
		}

		private static void OnCenterLineFillChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			((WaveformRenderer) sender).OnCenterLineFillChanged();
		}

		private void OnCenterLineFillChanged()
		{
			// Width is fixed at 1; the new pen is used the next time the double-sided view
			// renders.
			_thePen = new Pen(CenterLineFill, 1);
		}

		#endregion

		#region DrawDoubleSided

		public static readonly DependencyProperty DrawDoubleSidedProperty = DependencyProperty.Register("DrawDoubleSided", typeof(bool), typeof(WaveformRenderer), new PropertyMetadata(false, OnDrawDoubleSidedChanged));

		public bool DrawDoubleSided
		{
			get { return (bool) GetValue(DrawDoubleSidedProperty); }
			set { SetValue(DrawDoubleSidedProperty, value); }
		}

		private static void OnDrawDoubleSidedChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			((WaveformRenderer) sender).OnDrawDoubleSidedChanged();
		}

		private void OnDrawDoubleSidedChanged()
		{
			InvalidateVisual();
		}

		#endregion

		#region Layout

		protected override Size MeasureOverride(Size constraint)
		{
			// An unbounded constraint measures as zero size; otherwise the control takes the whole
			// constraint.
			return (double.IsInfinity(constraint.Width) || double.IsInfinity(constraint.Height)) ? new Size() : constraint;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			bool force = false;
			// A non-positive stored size means no earlier arrange has set a size, so the geometry
			// is rebuilt then or when the viewport has moved.
			if (_renderHeight <= 0 || _renderWidth <= 0 ||
				(_viewModel != null && WaveformViewportChanged()))
			{
				force = true;
			}

			// Set before UpdateImage runs, because UpdateImage returns early while _renderHeight
			// is not positive.
			_renderHeight = finalSize.Height;
			_renderWidth = finalSize.Width;

			if (force)
				UpdateImage();

			// If UpdateImage queued its swap instead of running it at once, this rescales the
			// previous geometry.
			TransformPath();

			return finalSize;
		}

		#endregion

		#region Cached drawing

		protected void drawDoubleSided(DrawingContext drawingContext)
		{
			// Example: a height of 100 puts the center line at 50.
			var centerline = Math.Round(_renderHeight/2);

			// y' = 50 - 0.5y for height 100, so y = 100 maps to 0: the upper half, growing up from
			// the center line.
			Transform t = new MatrixTransform(1, 0, 0, -0.5, 0, centerline);
			drawingContext.PushTransform(t);
			drawingContext.DrawGeometry(_frozenFill, null, _geometry);
			drawingContext.Pop();

			// y' = 50 + 0.5y, so y = 100 maps to 100: the mirrored lower half.
			t = new MatrixTransform(1, 0, 0, 0.5, 0, centerline);
			drawingContext.PushTransform(t);
			drawingContext.DrawGeometry(_frozenFill, null, _geometry);
			drawingContext.Pop();
			if (_thePen != null)
			{
				drawingContext.DrawLine(_thePen, new Point(0, centerline), new Point(_renderWidth, centerline));
			}
		}

		protected void drawBottomAnchored(DrawingContext drawingContext)
		{
			// y' = height - y, so zero amplitude sits on the bottom edge and peaks rise upward.
			Transform t = new MatrixTransform(1, 0, 0, -1, 0, _renderHeight);
			drawingContext.PushTransform(t);
			drawingContext.DrawGeometry(_frozenFill, null, _geometry);
			drawingContext.Pop();
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			if (_geometry == null)
			{
				return;
			}

			if (DrawDoubleSided)
			{
				drawDoubleSided(drawingContext);
			}
			else
			{
				drawBottomAnchored(drawingContext);
			}
		}

		#endregion

		protected void TransformPath()
		{
			if (_geometry == null || _viewModel == null)
			{
				return;
			}

			Geometry displayedPath = _geometry.CloneCurrentValue(); // clone to a new geometry so we don't break the caching
			// Clearing the transform makes Bounds measure the untransformed shape, so repeated
			// arranges don't compound the scale.
			displayedPath.Transform = Transform.Identity;
			Rect pathBounds = displayedPath.Bounds;

			// Example: start 100, end 300, 2 pixels per frame gives a target rectangle at x = 200,
			// 400 wide, full height.
			var toFit = new Rect(_viewModel.WaveformStartTime*PixelsPerFrame, 0,
								 (_viewModel.WaveformEndTime - _viewModel.WaveformStartTime)*PixelsPerFrame,
								 _renderHeight);

			// Example: bounds 200 wide and 1 high into 400 by 80 gives scaleX 2 and scaleY 80.
			double scaleX = toFit.Width/pathBounds.Width;
			double scaleY = toFit.Height/pathBounds.Height;

			// Only toFit.X is used for translation, so the left edge lands there when the
			// geometry's bounds start at x = 0.
			displayedPath.Transform = new MatrixTransform(scaleX, 0, 0, scaleY, toFit.X, 0);
			displayedPath.Freeze();

			// Cache it into the member variable (but don't touch the display yet)
			_geometry = displayedPath;
		}

		protected void UpdateImage()
		{
			// Nothing is built without a view model, a positive height, a fill, a start at or
			// before the end, or online media.
			if (_viewModel == null ||
				_renderHeight <= 0 ||
				_frozenFill == null ||
				_viewModel.WaveformStartTime > _viewModel.WaveformEndTime ||
				!_viewModel.IsOnline)
			{
				return;
			}

			Geometry newPath = WaveformDataHelper.GenerateWaveformPathForMedia(_viewModel);
			if (newPath == null)
				return;
			// Frozen so the lambda below can hand it to the UI thread.
			newPath.Freeze();


			// The snapshot and the swap happen together in the dispatched action, and _viewModel
			// is checked again because DataContext may have become null before the action runs.
			ThreadUtilities.BeginInvokeIfNecessary(Dispatcher, () =>
																	  {
																		  if (_viewModel != null)
																		  {
																			  _waveformStartFrame = _viewModel.WaveformStartTime;
																			  _waveformRenderDuration = _viewModel.WaveformEndTime - _viewModel.WaveformStartTime;
																			  _geometry = newPath;
																			  InvalidateVisual();
																		  }
																	  });
		}
	}
}
