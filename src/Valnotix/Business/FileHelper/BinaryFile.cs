/*
 * Packs several in-memory files plus an XML summary into one compressed package, and unpacks such
 * packages back into entries or files on disk. Callers set the summary with Summary2Bytes and
 * queue entries into FileIndexInfoList through Image2Bytes, File2Bytes or Text2Bytes.
 * MergeAllBytes then lays these out in a fixed-offset buffer and compresses it with FilesHelper.
 * Unpacking goes the other way: UnzipBuffer fills the shared FileBuffer, and GetFileInfo reads
 * entries out of it by index, so ReadAllFilesFromBuffer only works after a decompress has set
 * FileBuffer. The layout is the summary size at byte 0, the entry count at byte 4, the summary
 * from 256, the index from 8192 and the file data from 20480.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Valnotix.Business.Global;

namespace Valnotix.Business.FileHelper
{
    /// <summary>
    /// BinaryFile是一个用于处理二进制文件的类.
    /// 处理主要包括二进制文件的读取、写入以及内部文件的压缩</summary>
    public class BinaryFile
    {
        /// <summary>
        /// Each member reuses a FILE_TYPE_ value, so a PackType cast to short can be stored
        /// directly as an entry type.
        /// </summary>
        public enum PackType { PT_RecordFile = FILE_TYPE_XML, PT_LogFile = FILE_TYPE_TEXT, PT_MonkeyFile = FILE_TYPE_MONKEY, PT_ScriptFile = FILE_TYPE_JS, PT_ResultFile = FILE_TYPE_PNG }
        #region const

        /// <summary>
        /// Entry type codes are written as 2-byte values into each index entry; ReadAllFiles
        /// compares them against FILE_TYPE_APK to decide which entries to write to disk.
        /// </summary>
        public const short FILE_TYPE_XML = 1;
        public const short FILE_TYPE_JS  = 2;
        public const short FILE_TYPE_TEXT = 3;
        public const short FILE_TYPE_JPG = 4;
        public const short FILE_TYPE_PNG = 5;
        public const short FILE_TYPE_BMP = 6;
        public const short FILE_TYPE_APK = 7;
        public const short FILE_TYPE_IPA = 8;


        public const string FILE_NAME_SUMMARY = "summary.xml";
        public const string FILE_NAME_APPAPK = "app.apk";
        public const string FILE_NAME_APPIPA = "app.ipa";
        public const string FILE_NAME_JS = "record.js";
        public const string FILE_NAME_LOG = "log.log";
        public const string FILE_NAME_IMAGES = "record.xml";
        /* 
         Monkey压力测试，待测应用对应的Monkey脚本文件
        */
        public const short FILE_TYPE_MONKEY = 9;
        public const string FILE_NAME_MONKEY = "monkey";
		/*
		 * Itest压力测试，待测应用对应的Itest脚本文件，txt
		 */
		public const string FILE_NAME_ITEST = "itest.txt";

        /// <summary>
        /// Bytes 0-3 of the unpacked buffer hold the summary length and bytes 4-7 the entry count;
        /// the rest up to 256 stays zero.
        /// </summary>
        public const int SIZE_SUMMARY = 4;//存放摘要xml大小
        public const int SIZE_INDEX = 4;//文件个数


        /// <summary>
        /// These three offsets fix the region sizes: the summary gets 8192 - 256 = 7936 bytes, the
        /// index 20480 - 8192 = 12288 bytes, and file data runs from 20480 to the end.
        /// </summary>
        public const long INDEX_START_SUMMARY = 256; //摘要索引开头
        public const long INDEX_START_INDEXLIST = 8 * 1024; //文件列表索引开头
        public const long INDEX_START_FILECONTEXT = 20 * 1024; //文件内容开头

        public const int FILE_LIST_MAX_SIZE = 614;
        public const int IMAGE_LIST_MAX_SIZE = FILE_LIST_MAX_SIZE - 20; //图片流程：文件名称短，不需要这么大的空间
        #endregion


        FileHeader Header = new FileHeader();
        /// <summary>
        /// Sized to exactly the summary region, so Summary2Bytes throws on UTF-8 XML longer than
        /// 7936 bytes.
        /// </summary>
        byte[] SummaryInfo = new byte[INDEX_START_INDEXLIST - INDEX_START_SUMMARY];
        /// <summary>
        /// Sized to exactly the index region; IndexList2Bytes fills it and MergeAllBytes copies all
        /// 12288 bytes, used or not.
        /// </summary>
        byte[] IndexInfo = new byte[INDEX_START_FILECONTEXT - INDEX_START_INDEXLIST];
        /// <summary>
        /// Holds the uncompressed package: built by MergeAllBytes, or filled by UnzipBuffer and
        /// then read by GetFileInfo and the ReadAll methods.
        /// </summary>
        byte[] FileBuffer;
        /// <summary>
        /// Entries in packing order, or after a read, in the order they were found; each ReadAll
        /// method replaces this list.
        /// </summary>
        public List<MemFileInfo> FileIndexInfoList = new List<MemFileInfo>();
        public string FileName = string.Empty;

        /// <summary>
        /// 保存文件到指定路径</summary>
        /// <param name="fileName">full path name</param>
        /// <param name="data">data</param>
        /// <returns>无返回</returns>
        public void SaveFile(string fileName, byte[] data)
        {
            // The folder part ends at the last backslash or slash; a name with neither is written
            // where it is, and no folder is created.
            if (string.IsNullOrEmpty(fileName)) return;
            try
            {
                //截取文件路径
                int cut = fileName.LastIndexOfAny(new[] { '\\', '/' });
                //创建路径
                if (cut >= 0) Common.CreateDir(fileName.Substring(0, cut));
                //写入数据
                FileStream fs = new FileStream(fileName, FileMode.Create);
                // A null data array throws here and is logged and rethrown like any I/O failure.
                fs.Write(data, 0, data.Length);
                fs.Close();
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
                throw ex;
            }
        }



        /// <summary>
        /// 将文件数据保存到列表中</summary>
        /// <param name="binaryFileName">包中保存的名称</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileData">文件数据</param>
        /// <returns>没有返回</returns>
        private void AddFileInfo2List(string binaryFileName, short fileType, byte[] fileData)
        {
            // Any failure, such as a name longer than MemFileInfo.FileName or a null fileData, is
            // swallowed, and the entry is simply not added.
            try
            {
                MemFileInfo fileInfo = new MemFileInfo();
                // Names are encoded with the system default code page, and the readers decode with
                // the same encoding, so both sides must share it.
                byte[] tmpBuffer = System.Text.Encoding.Default.GetBytes(binaryFileName);
                //文件名称
                Array.Copy(tmpBuffer, 0, fileInfo.FileName, 0, tmpBuffer.Length);
                //文件类型
                fileInfo.FileType = fileType;
                //文件数据
                fileInfo.FileData = fileData;
                fileInfo.FileSize = fileData.Length;

                FileIndexInfoList.Add(fileInfo);
            }
            catch
            {

            }
        }

        public void Image2Bytes(Image image, string binaryFileName, short fileType)
        {
            try
            {
                if (image == null) return;

                Bitmap bitmap = new Bitmap(image);
                MemoryStream stream = new MemoryStream();

                byte[] buffer = null;

                // For any type other than JPG, PNG or BMP nothing is written to the stream, so a
                // zero-length entry is still added with that type.
                switch (fileType)
                {
                    case FILE_TYPE_JPG:
                        bitmap.Save(stream, ImageFormat.Jpeg);
                        break;
                    case FILE_TYPE_PNG:
                        bitmap.Save(stream, ImageFormat.Png);
                        break;
                    case FILE_TYPE_BMP:
                        bitmap.Save(stream, ImageFormat.Bmp);
                        break;
                }

                buffer = stream.ToArray();
                AddFileInfo2List(binaryFileName, fileType, buffer);
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
                throw ex;
            }

        }

        /// <summary>
        /// 一次性读取文件，并直接保存到相应的文件中</summary>
        /// <param name="localFileName">文件的名称</param>
        /// <param name="binaryFileName">包中保存的名称</param>
        /// <param name="fileType">文件类型</param>
        /// <returns>没有返回</returns>
        public void File2Bytes(string localFileName, string binaryFileName, short fileType)
        {
            try
            {
                // Read failures are swallowed, leaving no entry and no error for the caller; the
                // whole file is loaded into one buffer, so its length must fit an int.
                FileStream fileStream = new FileStream(localFileName, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                fileStream.Close();

                AddFileInfo2List(binaryFileName, fileType, buffer);
            }
            catch
            {

            }
        }

        public void Text2Bytes(string text, string binaryFileName, short fileType)
        {
            // Null or empty text adds no entry, unlike the StringBuilder overload, which adds a
            // zero-length entry for empty text.
            if (string.IsNullOrEmpty(text)) return;
            try
            {
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(text);
                AddFileInfo2List(binaryFileName, fileType, buffer);
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
                throw ex;
            }
        }



        public void Text2Bytes(System.Text.StringBuilder text, string binaryFileName, short fileType)
        {
            try
            {
                // A null builder throws here and is logged and rethrown.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(text.ToString());
                AddFileInfo2List(binaryFileName, fileType, buffer);
            }
            catch (Exception ex)
            {

                Log4.LogError(this, ex);
                throw ex;
            }
        }


        /// <summary>
        /// 将XML文件转换为字节保存起来</summary>
        /// <param name="xmlContext">xml字符串</param>
        /// <returns>没有返回</returns>
        public void Summary2Bytes(string xmlContext)
        {
            try
            {
                //文件内容
                byte[] tmpBuffer = System.Text.Encoding.UTF8.GetBytes(xmlContext);
                // Only the first SummarySize bytes are later copied into the package, so a second
                // call overwrites the start of SummaryInfo and the size, and any longer earlier
                // tail is ignored.
                Array.Copy(tmpBuffer, 0, SummaryInfo, 0, tmpBuffer.Length);
                Header.SummarySize = tmpBuffer.Length;

            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Each entry is name bytes, then a 4-byte offset, a 4-byte size and a 2-byte type. All
        /// entries must fit in the 12288-byte IndexInfo; an entry that doesn't fit throws, so no
        /// package is made with a partly written index.
        /// </summary>
        private void IndexList2Bytes()
        {
            try
            {

                int tmpIndex = 0;
                byte[] tmpByte;
                int trueIndex = 0;
                // Entries are written back to back with no padding, each taking FileName.Length +
                // 10 bytes.
                foreach (MemFileInfo fileInfo in FileIndexInfoList)
                {
                    //文件名
                    Array.Copy(fileInfo.FileName, 0, IndexInfo, tmpIndex, fileInfo.FileName.Length);
                    tmpIndex += fileInfo.FileName.Length;

                    //设置偏移位置
                    fileInfo.IndexStart = trueIndex;
                    // IndexStart is relative to 20480, not to the buffer start; GetFileInfo adds
                    // INDEX_START_FILECONTEXT when reading.
                    tmpByte = ByteUtil.IntToByte(fileInfo.IndexStart);
                    Array.Copy(tmpByte, 0, IndexInfo, tmpIndex, tmpByte.Length);
                    tmpIndex += tmpByte.Length;

                    //文件长度

                    tmpByte = ByteUtil.IntToByte(fileInfo.FileSize);
                    Array.Copy(tmpByte, 0, IndexInfo, tmpIndex, tmpByte.Length);
                    tmpIndex += tmpByte.Length;

                    //文件类型
                    tmpByte = ByteUtil.ShortToByte(fileInfo.FileType);
                    Array.Copy(tmpByte, 0, IndexInfo, tmpIndex, tmpByte.Length);
                    tmpIndex += tmpByte.Length;


                    // MergeAllBytes writes the data contiguously, each file right after the
                    // previous one. The offsets stored here point at the right bytes only while
                    // GetNextIndexStart advances by the same FileSize.
                    trueIndex = fileInfo.GetNextIndexStart(trueIndex);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获得计算存储空间</summary>
        /// <returns>返回计算出来的存储空间</returns>
        private long GetAllSize()
        {
            long size = 0;
            try
            {
                // Example: two entries of 1000 and 500 bytes give 20480 + 1500 = 21980 bytes
                // before compression.
                size = INDEX_START_FILECONTEXT;
                foreach (MemFileInfo fileInfo in FileIndexInfoList)
                    size += fileInfo.FileSize;
            }
            catch
            {

            }
            return size;
        }

        /// <summary>
        /// 合并文件</summary>
        /// <param name="localFileName">存储文件的本地名称</param>
        /// <returns>压缩后的数据</returns>
        public byte[] MergeAllBytes(string localFileName)
        {
            byte[] buffer = null;
            try
            {

                //计算空间
                long size = GetAllSize();
                // Runs before the buffer is built because it also sets each entry's IndexStart; if
                // the index overflows, its exception stops the merge early.
                IndexList2Bytes();

                FileBuffer = new byte[size];

                //写摘要索引和摘要内容
                Array.Copy(ByteUtil.IntToByte(Header.SummarySize), 0, FileBuffer, 0, SIZE_SUMMARY);
                Array.Copy(ByteUtil.IntToByte(FileIndexInfoList.Count), 0, FileBuffer, 4, SIZE_INDEX);
                // Bytes between the summary's end and 8192 stay zero, as does the unused tail of
                // the index.
                Array.Copy(SummaryInfo, 0, FileBuffer, INDEX_START_SUMMARY, Header.SummarySize);


                //写文件索引
                Array.Copy(IndexInfo, 0, FileBuffer, INDEX_START_INDEXLIST, IndexInfo.Length);
                //写文件
                long start = INDEX_START_FILECONTEXT;

                foreach (MemFileInfo fileInfo in FileIndexInfoList)
                {
                    // start runs upward from 20480, mirroring the offsets IndexList2Bytes stored.
                    Array.Copy(fileInfo.FileData, 0, FileBuffer, start, fileInfo.FileSize);
                    start += fileInfo.FileSize;
                }

                //返回压缩后的数据
                buffer = FilesHelper.Compress(FileBuffer);
                // The compressed bytes are returned whether or not they were also saved.
                if (!string.IsNullOrEmpty(localFileName))
                    this.SaveFile(localFileName, buffer);

            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
                throw ex;
            }
            return buffer;
        }
        /// <summary>
        /// Same layout as the overload above, but nothing is saved, and any failure is swallowed,
        /// giving null.
        /// </summary>
        public byte[] MergeAllBytes()
        {
            byte[] buffer = null;
            try
            {

                //计算空间
                long size = GetAllSize();
                IndexList2Bytes();

                FileBuffer = new byte[size];

                //写摘要索引和摘要内容
                Array.Copy(ByteUtil.IntToByte(Header.SummarySize), 0, FileBuffer, 0, SIZE_SUMMARY);
                Array.Copy(ByteUtil.IntToByte(FileIndexInfoList.Count), 0, FileBuffer, 4, SIZE_INDEX);
                Array.Copy(SummaryInfo, 0, FileBuffer, INDEX_START_SUMMARY, Header.SummarySize);


                //写文件索引
                Array.Copy(IndexInfo, 0, FileBuffer, INDEX_START_INDEXLIST, IndexInfo.Length);
                //写文件
                long start = INDEX_START_FILECONTEXT;

                foreach (MemFileInfo fileInfo in FileIndexInfoList)
                {
                    Array.Copy(fileInfo.FileData, 0, FileBuffer, start, fileInfo.FileSize);
                    start += fileInfo.FileSize;
                }

                //返回压缩后的数据
                buffer = FilesHelper.Compress(FileBuffer);
            }
            catch
            {

            }
            return buffer;
        }

        private Image Bytes2Image(byte[] data)
        {
            Image image = null;

            try
            {
                // The stream is not disposed because GDI+ requires it to stay open for the image's
                // lifetime; any failure gives null.
                MemoryStream stream = new MemoryStream(data);
                image = Image.FromStream(stream);
            }
            catch
            {

            }

            return image;
        }
        private void UnzipBuffer(byte[] binaryData)
        {
            // On failure FileBuffer keeps its previous value, possibly null, and the read that
            // follows then fails inside its own catch.
            try
            {
                //解压缩读取的数据

                FileBuffer = FilesHelper.Decompress(binaryData);
            }
            catch
            {

            }
        }

        private MemFileInfo GetFileInfo(int index)
        {
            int pos = 0;
            MemFileInfo info = new MemFileInfo();
            try
            {

                // Each index entry is GetLength() bytes wide, so entry i starts at 8192 + i *
                // GetLength(); with a width L, entry 2 starts at 8192 + 2L.
                byte[] tmpByte = new byte[info.GetLength()];

                Array.Copy(FileBuffer, BinaryFile.INDEX_START_INDEXLIST + index * tmpByte.Length, tmpByte, 0, tmpByte.Length);

                //文件名

                Array.Copy(tmpByte, 0, info.FileName, 0, info.FileName.Length);


                //buffer包中偏移量
                pos = (int)(BinaryFile.INDEX_START_INDEXLIST + index * tmpByte.Length + info.FileName.Length);
                // Offset, size and type follow the name at +0, +4 and +8, the same order
                // IndexList2Bytes wrote them.
                info.IndexStart = ByteUtil.GetInt(FileBuffer, pos);

                //文件长度
                pos = (int)(pos + 4);
                info.FileSize = ByteUtil.GetInt(FileBuffer, pos);

                //文件类型
                pos = (int)(pos + 4);
                info.FileType = ByteUtil.GetShort(FileBuffer, pos);


                //获得文件
                info.FileData = new byte[info.FileSize];
                // A bad offset or size throws here or just above, and the catch returns the entry
                // with whatever fields were already filled.
                Array.Copy(FileBuffer, BinaryFile.INDEX_START_FILECONTEXT + info.IndexStart, info.FileData, 0, info.FileSize);

            }
            catch
            {

            }
            return info;

        }

        public void ReadAllFilesFromFile(string localBinaryFileName, string localInitPath)
        {
            try
            {
                // The file is read whole, decompressed into FileBuffer and extracted under
                // localInitPath; every error is swallowed.
                FileStream fileStream = new FileStream(localBinaryFileName, FileMode.Open);

                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                fileStream.Close();

                this.UnzipBuffer(buffer);

                ReadAllFilesFromBuffer(localInitPath);
            }
            catch
            {

            }
        }
        public void ReadAllFilesFromBuffer(string initPath)
        {
            try
            {
                int indexSummaryLength = 0;
                int indexSummaryCount = 0;
                string newFileName = string.Empty;

                //读索引（摘要，文件数）
                indexSummaryLength = (int)ByteUtil.GetInt(this.FileBuffer, 0);
                // Both counts come from the first 8 bytes written by MergeAllBytes.
                indexSummaryCount = (int)ByteUtil.GetInt(this.FileBuffer, 4);

                //生成摘要文件
                byte[] tmpBuffer = new byte[indexSummaryLength];
                Array.Copy(this.FileBuffer, INDEX_START_SUMMARY, tmpBuffer, 0, indexSummaryLength);
                // The summary goes to initPath plus a backslash, while entry names below are
                // appended to initPath with no separator added.
                newFileName = initPath + @"\summary.xml";
                this.SaveFile(newFileName, tmpBuffer);

                //生成文件

                MemFileInfo info = null;
                FileIndexInfoList = new List<MemFileInfo>();
                for (int i = 0; i < indexSummaryCount; i++)
                {
                    info = GetFileInfo(i);

                    // The name field is fixed-width, so padding NULs and spaces are trimmed before
                    // use.
                    string entryName = System.Text.Encoding.Default.GetString(info.FileName).Trim('\0', ' ');
                    newFileName = initPath + entryName;
                    // Replace removes every ".img" in the path, not only a trailing one:
                    // "pic\a.img" becomes "pic\a".
                    newFileName = newFileName.Replace(".img", "");
                    // Entries whose names fail IsEntryNameAllowed are not written, but they still
                    // go into the list.
                    if (IsEntryNameAllowed(entryName.Replace(".img", "")))
                        this.SaveFile(newFileName, info.FileData);
                    FileIndexInfoList.Add(info);
                }
            }
            catch
            {

            }
        }

        private static bool IsEntryNameAllowed(string entryName)
        {
            // Rejects any colon, as in a drive letter, and names starting with a double slash or
            // double backslash.
            if (entryName.IndexOf(':') >= 0 || entryName.StartsWith(@"\\") || entryName.StartsWith("//"))
                return false;
            // A segment is rejected when it contains ".." and holds nothing but spaces, dots and
            // NULs, so ".." and " .. " fail while "a..b" passes; an empty name is allowed.
            foreach (string part in entryName.Split('\\', '/'))
            {
                if (part.Contains("..") && part.Trim(' ', '.', '\0').Length == 0)
                    return false;
            }
            return true;
        }

        public List<MemFileInfo> ReadAllFiles(byte[] fileData, string localInitPath)
        {
            // The list is rebuilt from scratch, so entries from earlier adds or reads are dropped.
            FileIndexInfoList = new List<MemFileInfo>();
            try
            {

                this.UnzipBuffer(fileData);

                int indexSummaryLength = 0;
                int indexSummaryCount = 0;
                string newFileName = string.Empty;

                //读索引（摘要，文件数）
                indexSummaryLength = (int)ByteUtil.GetInt(FileBuffer, 0);
                indexSummaryCount = (int)ByteUtil.GetInt(FileBuffer, 4);

                //生成摘要数据
                byte[] tmpBuffer = new byte[indexSummaryLength];
                Array.Copy(FileBuffer, INDEX_START_SUMMARY, tmpBuffer, 0, indexSummaryLength);

                //增加到列表中
                MemFileInfo fileInfo = new MemFileInfo();
                // The summary becomes a synthetic first entry of type XML, so the returned list
                // has one more item than the stored count.
                fileInfo.IndexStart = 0;
                fileInfo.FileSize = indexSummaryLength;
                fileInfo.FileType = FILE_TYPE_XML;
                fileInfo.FileData = tmpBuffer;
                // Copying FILE_NAME_SUMMARY.Length bytes matches the encoded length because the
                // name is plain ASCII.
                Array.Copy(System.Text.Encoding.Default.GetBytes(BinaryFile.FILE_NAME_SUMMARY), 0, fileInfo.FileName, 0, BinaryFile.FILE_NAME_SUMMARY.Length);
                FileIndexInfoList.Add(fileInfo);

                //生成文件
                MemFileInfo info = null;
                for (int i = 0; i < indexSummaryCount; i++)
                {
                    info = GetFileInfo(i);

                    string entryName = System.Text.Encoding.Default.GetString(info.FileName).Trim('\0', ' ');
                    // A leading slash is dropped, so the file stays inside localInitPath (the
                    // current folder when it is empty).
                    newFileName = localInitPath + entryName.TrimStart('\\', '/');
                    // As in ReadAllFilesFromBuffer, every ".img" is removed; only APK-type entries
                    // with allowed names are then written to disk, while every entry is listed.
                    newFileName = newFileName.Replace(".img", "");
                    //写入apk到本地文件
                    if (info.FileType.Equals(FILE_TYPE_APK) && IsEntryNameAllowed(entryName.Replace(".img", "")))
                        this.SaveFile(newFileName, info.FileData);
                    FileIndexInfoList.Add(info);
                }

            }
            catch (Exception ex)
            {

                // On error the partial list is still returned, holding whatever was read before
                // the failure.
                Log4.LogError(this, "刷新文件到本地出错", ex);
            }

            return FileIndexInfoList;
        }


        /// <summary>
        /// 获取图片压缩包文件列表</summary>
        /// <param name="filePath">文件的名称</param>
        /// <returns>文件列表</returns>
        public List<MemFileInfo> GetFileList(string filePath)
        {
            byte[] buffer = null;
            FileStream fileStream = null;
            List<MemFileInfo> fileInfoLists = null;
            BinaryFile binaryFile = null;//二进制文件类，用于拆分图片压缩包

            try
            {
                //打开要拆分的图片压缩包
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                buffer = new byte[fileStream.Length];
                //将图片压缩包读取到缓冲区
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                fileStream.Close();

                //对文件解压缩，并把文件列表读取出来
                binaryFile = new BinaryFile();
                // A fresh BinaryFile keeps this instance's list and buffer untouched.
                fileInfoLists = binaryFile.ReadAllFiles(buffer, "");//解压读取数据到内存，存放到list
            }
            catch (Exception)
            {
                
            }
            finally
            {

                //消除缓存
                if (fileStream != null)
                    fileStream.Close();
                buffer = null;
                binaryFile = null;
            }
            // Null when the file could not be opened or read.
            return fileInfoLists;
        }
    }
}
