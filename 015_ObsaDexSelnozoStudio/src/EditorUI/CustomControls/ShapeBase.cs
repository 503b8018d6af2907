/*
 * Base class for custom shapes that keeps a cached Pen in step with the stroke dependency
 * properties. The static constructor routes changes to all nine stroke properties through one
 * callback. That callback rebuilds the pen from the current values, or clears it when there is no
 * visible stroke. Derived shapes can read StrokePen instead of building a pen themselves.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls {
	public abstract class ShapeBase : Shape {
		static ShapeBase() {
			StrokeProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeThicknessProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeStartLineCapProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeEndLineCapProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeDashCapProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeDashArrayProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeDashOffsetProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeLineJoinProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
			StrokeMiterLimitProperty.OverrideMetadata(typeof(ShapeBase), new FrameworkPropertyMetadata(OnStrokePropertyChanged));
		}

		/// <summary>
		/// Nothing in this class sets it until a stroke property changes, and it becomes null again
		/// whenever IsStroke is false.
		/// </summary>
		protected Pen StrokePen;
		public double GetStrokeThickness() {
			if (!IsStroke) {
				return 0;
			}

			// A negative thickness is used by its magnitude, so a thickness of -2 gives a 2-unit
			// pen.
			return Math.Abs(StrokeThickness);
		}
		public bool IsStroke {
			get { return (Stroke != null) && !double.IsNaN(StrokeThickness); }
		}

		private static void OnStrokePropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			((ShapeBase)sender).UpdatePen();
		}

		private void UpdatePen() {
			if (IsStroke) {
				StrokePen = new Pen {
					Thickness = GetStrokeThickness(),
					Brush = Stroke,
					StartLineCap = StrokeStartLineCap,
					EndLineCap = StrokeEndLineCap,
					DashCap = StrokeDashCap,
					LineJoin = StrokeLineJoin,
					MiterLimit = StrokeMiterLimit
				};

				// This is a reference comparison with the default collection, so a dash style is
				// attached only after a dash array is assigned. Changing only StrokeDashOffset
				// still yields a solid pen.
				if (StrokeDashArray != StrokeDashArrayProperty.DefaultMetadata.DefaultValue) {
					StrokePen.DashStyle = new DashStyle(StrokeDashArray, StrokeDashOffset);
				}
			} else {
				StrokePen = null;
			}
		}
	}
}
