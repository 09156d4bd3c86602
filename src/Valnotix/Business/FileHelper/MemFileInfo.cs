namespace Valnotix.Business.FileHelper
{
    public class FileHeader { public int SummarySize; }

    /// <summary>One package entry. Its index record is the zero-padded name, then start, size (int) and type (short).</summary>
    public class MemFileInfo
    {
        public const int NAME_SIZE = 100;
        public byte[] FileName = new byte[NAME_SIZE];
        public short FileType;
        public byte[] FileData;
        public int FileSize, IndexStart;
        public int GetNextIndexStart(int prev) => prev + FileSize;
        public int GetLength() => FileName.Length + 10;
    }
}
