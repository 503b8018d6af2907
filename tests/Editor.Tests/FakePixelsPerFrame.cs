/*
 * Gives editor view models a zoom level that tests set directly; it raises no change event and
 * ignores weak listeners.
 */
using System;
using System.Windows;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace Editor.Tests
{
    // A zoom the tests set by hand.
    internal class FakePixelsPerFrame : IPixelsPerFrameProvider
    {
        public double PixelsPerFrame { get; set; }

        public event EventHandler PixelsPerFrameChanged;

        public void AddWeakListener(IWeakEventListener listener)
        {
        }
    }
}
