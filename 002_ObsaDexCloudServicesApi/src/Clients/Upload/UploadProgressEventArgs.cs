/*
 * Immutable event data reporting how many of a file's bytes have been sent, with value equality
 * over file name, total bytes and sent bytes.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    public class UploadProgressEventArgs : EventArgs, IEquatable<UploadProgressEventArgs>
    {
        internal UploadProgressEventArgs(string fileName, long totalBytes, long bytesSent)
        {
            FileName = fileName;
            TotalBytes = totalBytes;
            BytesSent = bytesSent;
        }

        public string FileName { get; private set; }
        public long TotalBytes { get; private set; }
        public long BytesSent { get; private set; }

        /// <summary>
        /// Null never equals; string == compares the file names ordinally.
        /// </summary>
        public bool Equals(UploadProgressEventArgs other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return FileName == other.FileName && TotalBytes == other.TotalBytes && BytesSent == other.BytesSent;
        }

        /// <summary>
        /// unchecked lets the multiply wrap on overflow. With a null name, TotalBytes 10 and
        /// BytesSent 4, the hash goes 0, then 0 ^ 10 = 10, then 10*397 = 3970, and 3970 ^ 4 = 3974.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (FileName != null ? FileName.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ TotalBytes.GetHashCode();
                hashCode = (hashCode*397) ^ BytesSent.GetHashCode();
                return hashCode;
            }
        }
    }
}
