using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor.WeakEventManagers;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
	/// <summary>
	/// Allows a <see cref="UserControl"/> derived control to pass left mouse button presses
	/// along to the next hit test event handler (aka visual).
	/// </summary>
	public class LeftClickPassThroughControl : UserControl, IWeakEventListener
	{
		public LeftClickPassThroughControl()
		{
			// InputManager.Current outlives any single control, so the subscription goes through
			// the weak manager to avoid keeping this control alive.
			PreNotifyEventInputManager.AddListener( InputManager.Current, this );
		}

		#region IWeakEventListener Interface Impl
		
        /// <summary>
        /// The function signature for receiving a weak event.
        /// </summary>
        /// <param name="managerType">The type of event manager to receive this event.</param>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The arguments for this event.</param>
        /// <returns><c>True</c> if the event came from the <see cref="PreNotifyEventInputManager"/>.</returns>
        public bool ReceiveWeakEvent( Type managerType, object sender, EventArgs e )
        {
			// Events from any other manager type are not handled and return false.
			if( managerType == typeof( PreNotifyEventInputManager ) )
			{
				InputManagerPreNotifyInput(sender, (NotifyInputEventArgs)e );
				return true;
			}
			return false;
        }
		#endregion

		#region InputManager Pre Notify Implementation
		// Receives all PreNotifyInput events and invalidates the visual whenever a mouse button is pressed,
		// so the hit test result is re-evaluated for the current mouse button state.

        private void InputManagerPreNotifyInput(object sender, NotifyInputEventArgs e)
		{
			var mouseEvent = e.StagingItem.Input as MouseEventArgs;
			if( mouseEvent == null )
			{
				return;
			}

			// Only the preview mouse-down event invalidates the control; mouse moves and button
			// releases are ignored.
			if( mouseEvent.RoutedEvent == Mouse.PreviewMouseDownEvent )
			{
				InvalidateVisual();
			}
		}

        #endregion

		#region Hit Test Predicate For Left Click Pass Through
		/// <summary>
		/// The default predicate accepts every point, so the whole control is hit-testable while
		/// the right button is held.
		/// </summary>
		private Func< Point, bool > _hitTestPredicate = delegate { return true; };

		/// <summary>
		/// The predicate that will be called if the point passed is inside the bounds of
		/// this control.
		/// </summary>
		protected Func< Point, bool >HitTestPredicate
		{
			get { return _hitTestPredicate; }
			set { _hitTestPredicate = value; }
		}

		/// <summary>
		/// This function creates self hit test results only while the right mouse button is pressed,
		/// so left clicks pass through to the visuals underneath.
		/// </summary>
		/// <param name="hitTestParameters">The parameters used within hit testing.</param>
		/// <returns><see cref="HitTestResult"/> for self hit testing and event handling ( but ONLY for right).</returns>
		protected override HitTestResult HitTestCore( PointHitTestParameters hitTestParameters )
		{
			Point hitPoint = hitTestParameters.HitPoint;
			// Both conditions must hold. When the right button is up, returning null lets hit
			// testing continue to the visuals underneath, so left clicks reach them.
			if( HitTestPredicate( hitPoint ) && Mouse.RightButton == MouseButtonState.Pressed )
			{
				return( new PointHitTestResult( this, hitPoint ) );
			}
			return null;
		}
		#endregion
	}
}
