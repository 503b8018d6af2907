/*
 * Holds one chunk's bytes with its file id and index; Size is the byte count, and each
 * GetChunkStream call wraps the same array in a new MemoryStream.
 */
using System.IO;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	internal class ChunkData
	{
		private readonly byte[] _chunkBytes;

		public ChunkData(string fileId, int index, byte[] chunkBytes)
		{
			FileId = fileId;
			Index = index;
			_chunkBytes = chunkBytes;
		}

		public string FileId { get; private set; }

		public int Size
		{
			get { return _chunkBytes.Length; }
		}

		public int Index { get; private set; }

		public Stream GetChunkStream()
		{
			return new MemoryStream(_chunkBytes);
		}
	}
}
