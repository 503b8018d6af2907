// Stands in for the native editor's EditorGate declarations: the answer its trial watermark dialog
// hands back to the native producer.

namespace EditorGate
{
    public enum TrialWatermarkDialogResult { CancelProduction, ProduceWithoutWatermark, ProduceWithWatermark }
}
