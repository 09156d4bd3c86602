/*
 * Moves files to and from HTTP endpoints and works on their bytes locally. Log bytes are posted as
 * one hand-built multipart part. The public download method may first try a rewritten URL, retries
 * while the server answers Gone, then falls back to the plain URL, reporting start, per-chunk
 * progress and outcome to the main window as code 1284 messages tagged with the serial number. The
 * other helpers gzip bytes behind a four-byte length prefix, pull one named entry out of a zip
 * archive, and find a file in a folder by MD5 and size using the MD5 helper.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using Obvetec.Pathfinder.Compression.Zip;
using Valnotix.Core;

namespace Valnotix.Business.FileHelper
{
    public class FilesHelper
    {
        /// <summary>
        /// Used both as the upload request timeout in milliseconds and as the budget the download
        /// retry loop compares differences of Common.GetTimeStamp values against.
        /// </summary>
        private const int DOWNLOAD_TIME_OUT = 300000;
        /// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="fileBytes"></param>
        /// <param name="fileName"></param>
        public static void UploadFileFromBytes(byte[] fileBytes, string fileName)
        {
            // Integer division reports whole kilobytes, so a 1500-byte log shows as 1K; a null
            // array throws here, before the try block, so the caller sees that exception.
            Global.Messages.SendInfomationAppend(0, "log upload  abount  " + (fileBytes.Length / 1024).ToString() + "K");

            string url = $"{GlobalVarsDefine.API_DOMAIN_URL}/file.api?op=manualUploadLog";
            MemoryStream memStream = new MemoryStream(fileBytes);
            BinaryReader reader = new BinaryReader(memStream);

            // The boundary is the current tick count in hex; the same string goes into the part
            // header, the closing marker and the Content-Type, so all three must stay in step.
            string strBoundary = "--------------------------" + DateTime.Now.Ticks.ToString("x");
            // Closing marker written after the file bytes; its length is part of ContentLength, so
            // any change to this string must keep that sum exact.
            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + strBoundary + "\r\n");

            StringBuilder sb = new StringBuilder();
            sb.Append("--");
            sb.Append(strBoundary);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"");
            // The file name is used as the form field name; no filename attribute is sent.
            sb.Append(fileName);
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: application/octet-stream");
            sb.Append("\r\n");
            sb.Append("\r\n");
            string strPostHeader = sb.ToString();
            byte[] postHeaderBytes = Encoding.UTF8.GetBytes(strPostHeader);

            // Create the Http web request
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
            httpWebRequest.Method = "POST";
            // With buffering off, ContentLength has to be set before the stream is opened and the
            // bytes written must add up to exactly that value.
            httpWebRequest.AllowWriteStreamBuffering = false;
            httpWebRequest.Timeout = DOWNLOAD_TIME_OUT;
            httpWebRequest.ContentType = "multipart/form-data; boundary=" + strBoundary;
            // Body size is header + file + closing marker, matching the three Write calls below;
            // for a 10000-byte log with a 150-byte header the file part alone contributes 10000 of
            // the total.
            long length = fileBytes.Length + postHeaderBytes.Length + boundarybytes.Length;
            httpWebRequest.ContentLength = length;

            // The request is handed to JsonProxy.ProxySetting before any stream is opened, so
            // whatever it sets applies to this upload.
            JSONHelper.JsonProxy.ProxySetting(httpWebRequest);

            try
            {
                //每次上传4k
                int bufferLength = 4096;
                byte[] buffer = new byte[bufferLength];

                //已上传的字节数
                int startPos = reader.Read(buffer, 0, bufferLength);

                System.IO.Stream postStream = httpWebRequest.GetRequestStream();

                //发送请求头部消息
                postStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                while (startPos > 0)
                {
                    postStream.Write(buffer, 0, startPos);
                    startPos = reader.Read(buffer, 0, bufferLength);
                }

                postStream.Write(boundarybytes, 0, boundarybytes.Length);
                // Closing the request stream ends the body; the server's answer is only fetched by
                // GetResponse below.
                postStream.Close();

                //发送请求并获取相应回应数据
                WebResponse httpWebResponse = httpWebRequest.GetResponse();
                //直到request.GetResponse()程序才开始向目标网页发送Post请求
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(responseStream);
                // Only the first line of the response body is read and logged.
                string info = myStreamReader.ReadLine();
                responseStream.Close();
                myStreamReader.Close();

                Global.Messages.SendInfomationAppend(0, "log upload results is " + info);
            }
            catch (Exception ex)
            {
                // Failures are reported at level 2 and the stack trace logged; nothing is
                // rethrown, so the method returns normally either way.
                Valnotix.Business.Global.Messages.SendInfomationAppend(2, "log upload error is " + ex.Message);
                Valnotix.Core.Logger.LogError(typeof(FilesHelper), ex.StackTrace);
            }
            finally
            {
                // The source reader and memory stream are closed whether or not the upload
                // succeeded.
                memStream.Close();
                reader.Close();
            }
        }

        public static string DownloadFile4Http(string serialNumber, string url, string dest, bool fromCacheUrlFirst)
        {
            // Returns the local path of the downloaded file, or null when no attempt produced one;
            // the start message is sent before any network work.
            Global.Messages.MessageData msg = new Global.Messages.MessageData();
            msg.Type = (long)Global.Messages.MsgType.EVENT_PUSH_A_NEW_SETUP_PATH; //下载准备开始
            msg.StrParam1 = url;
            Global.Messages.SendMessage(Global.GlobalVars.m_main_hwd, 1284, msg, serialNumber);

            string localPath = null;
            string convertUrl = url;
            // EncoderURL leaves empty and zip URLs unchanged, and then the loop below makes a
            // single plain attempt.
            if (fromCacheUrlFirst) convertUrl = EncoderURL(url);

            long startTime = Global.Common.GetTimeStamp();
            // Only a rewritten URL is retried, and only while it answers Gone (410), sleeping 10
            // seconds between tries until the elapsed GetTimeStamp difference reaches
            // DOWNLOAD_TIME_OUT.
            while (true)
            {
                long endTime = Global.Common.GetTimeStamp();
                if (endTime - startTime >= DOWNLOAD_TIME_OUT)
                {
                    break;
                }

                DownloadFileInfo info = DownloadFile4Http(convertUrl, dest, serialNumber);
                // Without a rewrite the first result is taken whatever its status, since a failed
                // attempt leaves LocalPath null.
                if (convertUrl.Equals(url))
                {
                    localPath = info.LocalPath;
                    break;
                }
                else if (info.HttpStatusCode == HttpStatusCode.OK)
                {
                    localPath = info.LocalPath;
                    break;
                }
                else if (info.HttpStatusCode == HttpStatusCode.Gone)
                {
                    System.Threading.Thread.Sleep(10000);

                }
                else
                {
                    // Any other status, including OK with a length mismatch that left LocalPath
                    // null, stops retrying and leaves the fallback below.
                    break;
                }
            }

            // A rewritten URL that timed out or failed gets one more attempt on the original url,
            // accepted only on OK; reusing dest works because a failed inner attempt deletes its
            // partial file.
            if (String.IsNullOrEmpty(localPath) && !convertUrl.Equals(url))
            {
                DownloadFileInfo infoOriginal = DownloadFile4Http(url, dest, serialNumber);
                if (infoOriginal.HttpStatusCode == HttpStatusCode.OK)
                    localPath = infoOriginal.LocalPath;
            }

            // Exactly one closing message goes out, error or prepared, after the start message
            // sent above.
            if (string.IsNullOrEmpty(localPath))
            {
                msg = new Global.Messages.MessageData();
                msg.Type = (long)Global.Messages.MsgType.EVENT_SETUP_META_RESOURCE_ERROR;
                Global.Messages.SendMessage(Global.GlobalVars.m_main_hwd, 1284, msg, serialNumber);
            }
            else
            {
                msg = new Global.Messages.MessageData();
                msg.Type = (long)Global.Messages.MsgType.EVENT_SETUP_META_PREPARED; //下载已完成
                Global.Messages.SendMessage(Global.GlobalVars.m_main_hwd, 1284, msg, serialNumber);
            }

            return localPath;
        }

        /// <summary>
        /// 对URL进行处理，未配置网关的要求增加前缀，以便程序先对降过来的URL进行编码
        /// </summary>
        /// <param name="url"></param>
        private static string EncoderURL(string url)
        {
            // Empty URLs and URLs containing .zip in any of the three checked casings come back as
            // is; any other URL is appended whole to the cache prefix.
            if (string.IsNullOrEmpty(url) || url.IndexOf(".zip") >= 0 || url.IndexOf(".Zip") >= 0 || url.IndexOf(".ZIP") >= 0) return url;
            else return "http://cache.example/r/" + url;
        }

        /// <summary>
        /// 以http协议下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dest">保存到本地的路径</param>
        private static DownloadFileInfo DownloadFile4Http(string url, string dest, string serialNumber)
        {
            // Makes one GET of url into dest and returns the status plus, only when the byte count
            // matched, the path.
            DownloadFileInfo dfi = new DownloadFileInfo();

            HttpWebRequest httpRequest = null;
            HttpWebResponse httpResponse = null;
            Stream responseStream = null;
            FileStream fs = null;
            try
            {
                httpRequest = (HttpWebRequest)WebRequest.Create(url);
                httpRequest.AllowAutoRedirect = true;

                JSONHelper.JsonProxy.ProxySetting(httpRequest);

                httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                //状态
                HttpStatusCode statusCode = httpResponse.StatusCode;
                // Stored before the body is read, so the caller sees the status even if copying
                // fails later.
                dfi.HttpStatusCode = statusCode;

                responseStream = httpResponse.GetResponseStream();
                long totalBytes = httpResponse.ContentLength;
                int buffSize = 1024;
                byte[] btArray = new byte[buffSize];
                int contentSize = 0;
                int readCount = 0;
                int percent = 0;
                // CreateNew throws when dest already exists; the general catch below then deletes
                // the existing file at dest.
                fs = new FileStream(dest, FileMode.CreateNew);
                int totalDownloadedByte = 0;
                while ((readCount = responseStream.Read(btArray, 0, buffSize)) > 0)
                {
                    contentSize += readCount;
                    // The long multiply avoids int overflow; for example 512000 of 1024000 bytes
                    // gives 50. A progress message goes out for every chunk of up to 1024 bytes.
                    percent = (int)(contentSize * 100L / totalBytes);
                    fs.Write(btArray, 0, readCount);
                    //下载Media
                    Global.Messages.SendMessage(Global.GlobalVars.m_main_hwd,
                        1284,
                        new Global.Messages.MessageData { Type = (long)Global.Messages.MsgType.EVENT_await_document_half, IntParam1 = percent, StrParam1 = url },
                        serialNumber);
                    totalDownloadedByte += readCount;
                }

                // A body shorter or longer than Content-Length counts as failed: streams are
                // closed and the partial file removed, leaving LocalPath null while the status may
                // still be OK.
                if (totalDownloadedByte == totalBytes)
                    dfi.LocalPath = dest;
                else
                {
                    //删除文件
                    try
                    {
                        responseStream.Close();
                        fs.Close();
                    }
                    catch { }

                    try
                    {
                        File.Delete(dest);
                    }
                    catch { }
                }
            }
            catch (WebException ex)
            {
                string msg = ex.Message;
                // GetResponse throws for error status codes, so 410 is recognised from the message
                // text; other failures keep the status DownloadFileInfo starts with.
                if (!string.IsNullOrEmpty(msg) && msg.IndexOf("(410) Gone") != -1)
                    dfi.HttpStatusCode = HttpStatusCode.Gone;
                //删除文件
                try
                {
                    if (responseStream != null) responseStream.Close();
                    if (fs != null) fs.Close();
                }
                catch { }

                try
                {
                    File.Delete(dest);
                }
                catch { }
                Log4.LogError(typeof(FilesHelper), "下载：" + url, ex);
            }
            catch (Exception ex2)
            {
                //删除文件
                try
                {
                    if (responseStream != null) responseStream.Close();
                    if (fs != null) fs.Close();
                }
                catch { }

                try
                {
                    File.Delete(dest);
                }
                catch { }

                Log4.LogError(typeof(FilesHelper), "下载：" + url, ex2);
            }
            finally
            {
                // On success this is where dest is flushed and closed; after the catch blocks
                // these calls repeat closes already done.
                if (responseStream != null) responseStream.Close();
                if (fs != null) fs.Close();
            }

            return dfi;
        }

        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] buffer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen is true so ms can still be read after the gzip stream is closed.
                System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
                gzip.Write(buffer, 0, buffer.Length);
                // Closing flushes the gzip footer; reading ms before this would give truncated
                // data.
                gzip.Close();

                ms.Position = 0;

                byte[] compressBuffer = new byte[ms.Length];
                ms.Read(compressBuffer, 0, compressBuffer.Length);

                byte[] gzBuffer = new byte[compressBuffer.Length + 4];
                System.Buffer.BlockCopy(compressBuffer, 0, gzBuffer, 4, compressBuffer.Length);
                // Layout is four bytes of original length in BitConverter's machine byte order,
                // then the gzip data; a 1000-byte input gets the prefix value 1000.
                System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);

                return gzBuffer;
            }
        }

        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="gzBuffer"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] gzBuffer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Reads the prefix written by Compress; a buffer shorter than four bytes throws
                // from BitConverter.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                if (msgLength < 0)
                    throw new InvalidDataException("Invalid length prefix.");
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                ms.Position = 0;
                using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress, true))
                using (MemoryStream output = new MemoryStream())
                {
                    byte[] chunk = new byte[4096];
                    int read;
                    // Reading stops at the prefixed length and ends early if the gzip data runs
                    // out, so the result is never longer than msgLength; a prefix of 1000 reads at
                    // most 1000 bytes, a prefix of 0 returns an empty array.
                    while (output.Length < msgLength
                        && (read = gzip.Read(chunk, 0, (int)Math.Min(chunk.Length, msgLength - output.Length))) > 0)
                    {
                        output.Write(chunk, 0, read);
                    }

                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns the bytes of the first entry whose name equals subFileName exactly, or null when
        /// the archive file is missing, has no such entry or cannot be read; a null password throws
        /// inside the try and also yields null.
        /// </summary>
        public static byte[] GetZipSubFile(string zipFilePath, string subFileName, string paramPassword)
        {
            byte[] buff = null;
            if (!File.Exists(zipFilePath)) return null;

            try
            {
                ZipInputStream inputStream = new ZipInputStream(File.OpenRead(zipFilePath));
                if (!paramPassword.Equals(string.Empty))
                {
                    inputStream.Password = paramPassword;
                }
                ZipEntry entry;
                while ((entry = inputStream.GetNextEntry()) != null)
                {
                    if (entry.Name == subFileName)
                    {
                        using (MemoryStream entryData = new MemoryStream())
                        {
                            byte[] chunk = new byte[4096];
                            int read;
                            // After GetNextEntry, Read returns only the current entry's data and
                            // reports 0 at its end.
                            while ((read = inputStream.Read(chunk, 0, chunk.Length)) > 0)
                            {
                                entryData.Write(chunk, 0, read);
                            }
                            buff = entryData.ToArray();
                        }
                        break;
                    }
                }
                inputStream.Close();
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(FilesHelper), ex.Message);
            }

            return buff;
        }

        /// <summary>
        /// Returns the 32-character lowercase hex MD5 of the file; on any error it returns the
        /// exception text instead, which will not equal a real hash.
        /// </summary>
        public static string GetFileMd5Value(string filePath)
        {
            try
            {
                using (FileStream file = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))//文件流
                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())//MD5加密服务
                {
                    byte[] retval = md5.ComputeHash(file);//这就是以流的形式得到的MD5值
                    string s = System.BitConverter.ToString(retval);
                    // BitConverter gives text like "0A-1B"; removing dashes and lowering gives
                    // "0a1b".
                    s = s.Replace("-", "").ToLower();

                    return s;
                }
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        /// <summary>
        /// Returns the first file directly in path whose MD5 and size both match, or an empty
        /// string; md5Value must be lowercase hex without dashes to match. A missing folder throws
        /// from GetFiles, outside the per-file try.
        /// </summary>
        public static string FindLocalFile(string path, long fileSize, string md5Value)
        {
            string result = string.Empty;
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                try
                {
                    // Each file is hashed in full before its size is checked, until a match is
                    // found.
                    string fileMd5 = GetFileMd5Value(file);
                    FileStream fileTemp = new FileStream(file, FileMode.Open, FileAccess.Read);
                    long tempSize = fileTemp.Length;
                    fileTemp.Close();

                    if (fileMd5.Equals(md5Value) && tempSize == fileSize)
                    {
                        result = file;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // An error on one file is logged and the search moves to the next file.
                    Log4.LogError(typeof(Global.Common), ex);
                }
            }

            return result;
        }
    }
}
