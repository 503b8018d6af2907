/*
 * Receives transfer callbacks keyed by transfer id: float progress per output path, written and
 * canceled paths, and start and fault notices.
 */
namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IFileTransferListener
    {
        void SetProgress(string outputPath, float progress, string transferId);
        void FileWrittenTo(string path, string transferId);
        void Canceled(string path, string transferId);
        void TransferHasStarted(TransferStartedEventArgs eventArgs);
        void TransferWasFaulted(TransferFaultedEventArgs eventArgs);
    }
}
