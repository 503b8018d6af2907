/*
 * Callback contract: a bool license key check, plus reporting of TrialWatermarkTrackerbirdEvent
 * values.
 */
using WPFElements.Dialogs;

namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface ITrialWatermarkDlgCallback
    {
        bool ValidateLicenseKey(string strKey);
        void SignalTrackerbirdEvent(TrialWatermarkTrackerbirdEvent tbevent);
    }
}
