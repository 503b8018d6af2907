/*
 * Supplies the timeline's horizontal scale as a double of pixels per frame. Changes are announced
 * through an event or to listeners registered with AddWeakListener.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using System.Windows;

    public interface IPixelsPerFrameProvider
    {
        double PixelsPerFrame { get; }
        event EventHandler PixelsPerFrameChanged;

        void AddWeakListener(IWeakEventListener listener);
    }
}
