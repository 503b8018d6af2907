using System;
using System.Windows;
using System.Windows.Controls;
using EditorInterop;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorInterfaces;

/// <summary>
/// The managed start, in the place of the native WinMain and main frame: the engine stand-in,
/// the gates over it, and the timeline and the production-wizard page in one window.
/// </summary>
internal static class Program
{
    [STAThread]
    internal static unsafe int Main()
    {
        void* projectManager = new EditorMediaLib.ProjectManager().ToPointer();

        StarGate starGate = new StarGate(projectManager);
        new SaveProjectTipDlgGate().SetProjectManager(projectManager);
        new TrialWatermarkDlgGate().SetProjectManager(projectManager);
        new CAIMessageDlgGate().SetProjectManager(projectManager);
        TimelineViewModel timelineViewModel = new TimelineViewModel((ITimeline)starGate.GetTimelineGate(),
            (IMixer)starGate.GetMixerGate(), (ITrack)starGate.GetTrackGate());

        NuevoGlobals.NuevoGate = new NuevoGate();
        NuevoGlobals.NuevoGate.SetNuevoConfigUpdater(projectManager);
        NuevoGlobals.NuevoGate.SetMP4Constraints(projectManager);
        NuevoGlobals.NuevoGate.SetReporter(projectManager);

        Grid content = new Grid();
        content.RowDefinitions.Add(new RowDefinition());
        content.RowDefinitions.Add(new RowDefinition());
        FrameworkElement nuevoUI = NuevoGlobals.NuevoGate.nuevoUI;
        var timeline = new ObsaDex.SelnozoStudio.EditorUI.Timeline.Timeline(timelineViewModel);
        Grid.SetRow(timeline, 1);
        content.Children.Add(nuevoUI);
        content.Children.Add(timeline);

        Window window = new Window { Title = "Selnozo Studio", Content = content, Width = 1280, Height = 800 };
        int exitCode = new Application().Run(window);
        // The gates hold their StarGate weakly, as the native host held it for them.
        GC.KeepAlive(starGate);
        return exitCode;
    }
}
