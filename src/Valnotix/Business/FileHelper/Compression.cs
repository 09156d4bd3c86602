/*
 * Packs a list of files into a flat zip archive, optionally with a password, and extracts an
 * archive into a folder, rebuilding its directory tree. Both directions copy data through a fixed
 * buffer between plain file streams and the zip library's ZipOutputStream and ZipInputStream. The
 * shorter overloads pass an empty password, which leaves the password unset. Extraction skips any
 * entry whose resolved path falls outside the target folder, and returns the full path of an
 * extracted AppFile.csv if there is one.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Microcare.Pathfinder.Compression.Zip;

using Valnotix.Business.Global;

namespace Valnotix.Business.FileHelper
{
	public class Compression
	{
		/// <summary>
		/// handle zip folder to file
		/// </summary>
		/// <param name="listFiles"></param>
		/// <param name="zipFilePath"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void CreateZipFile(List<string> listFiles, string zipFilePath)
		{
			// An empty password tells the three-argument overload to leave the archive without a
			// password.
			CreateZipFile(listFiles, zipFilePath, string.Empty);
		}

		/// <summary>
		/// handle zip folder (file) with password
		/// </summary>
		/// <param name="listFiles"></param>
		/// <param name="zipFilePath"></param>
		/// <param name="paramPassword"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void CreateZipFile(List<string> listFiles, string zipFilePath, string paramPassword)
		{
			// An empty list returns before File.Create, so no archive file is created or
			// overwritten.
			if (listFiles.Count < 1) return;

			try
			{
				using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(zipFilePath)))
				{
					zipOutputStream.SetLevel(9); // 9 is maximum of compression level, 0 is Nocompression

					// apply password for zip file
					if (!paramPassword.Equals(string.Empty)) zipOutputStream.Password = paramPassword;

					byte[] buffer = new byte[4096];
					foreach (string file in listFiles)
					{
						// Only the file name is kept, so every entry sits at the archive root and
						// inputs with the same name from different folders give duplicate entry
						// names.
						ZipEntry entry = new ZipEntry(Path.GetFileName(file));
						entry.DateTime = DateTime.Now;

						zipOutputStream.PutNextEntry(entry);

						using (FileStream fileStream = File.OpenRead(file))
						{
							// using read, write
							int sourceBytes;
							// The last pass reads zero bytes and passes that zero count to Write
							// before the loop ends.
							do
							{
								sourceBytes = fileStream.Read(buffer, 0, buffer.Length);
								zipOutputStream.Write(buffer, 0, sourceBytes);
							} while (sourceBytes > 0);
						}
					}
					// close
					zipOutputStream.Finish();
					zipOutputStream.Close();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Handle unzip file
		/// </summary>
		/// <param name="zipFilePath"></param>
		/// <param name="paramFolder"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void UnZipFile(string zipFilePath, string paramFolder)
		{
			// This overload discards the AppFile.csv path that the three-argument overload
			// returns.
			UnZipFile(zipFilePath, paramFolder, string.Empty);
		}

		/// <summary>
		/// Handle unzip file with password
		/// </summary>
		/// <param name="zipFilePath"></param>
		/// <param name="paramFolder"></param>
		/// <param name="paramPassword"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string UnZipFile(string zipFilePath, string paramFolder, string paramPassword)
		{
			string returnAppFile = string.Empty;
			// A missing archive gives an empty string rather than an exception.
			if (!File.Exists(zipFilePath)) return returnAppFile;

			try
			{
				ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(zipFilePath));

				// apply password for zip file
				if (!paramPassword.Equals(string.Empty)) zipInputStream.Password = paramPassword;

				string UncompressFolderPath = Path.GetDirectoryName(paramFolder);

				ZipEntry zipEntry;
				while ((zipEntry = zipInputStream.GetNextEntry()) != null)
				{
					string fileName = Path.GetFileName(zipEntry.Name);
					// A name ending in a slash has no file part and is treated as a directory,
					// e.g. "data/sub/" becomes paramFolder\data\sub\.
					if (fileName == string.Empty)
					{
						string dir = zipEntry.Name;
						dir = dir.Replace("/", @"\");
						string newPathDir = paramFolder + @"\" + dir;
						// Entries such as "..\x" that resolve outside paramFolder are skipped
						// without stopping the extraction.
						if (!IsInsideFolder(paramFolder, newPathDir)) continue;
						Global.Common.CreateDir(newPathDir); // create all sub folders 
					}

					if (fileName != string.Empty)
					{
						string filepath = zipEntry.Name;
						filepath = filepath.Replace("/", @"\");
						string fileFullpath = paramFolder + @"\" + filepath;

						if (!IsInsideFolder(paramFolder, fileFullpath)) continue;

						// Get App file for re-scan new app
						if (fileName.Equals("AppFile.csv", StringComparison.CurrentCultureIgnoreCase))
							returnAppFile = zipEntry.Name;

						// Get App file for re-scan new app
						if (fileName.Equals("AppFile.csv", StringComparison.CurrentCultureIgnoreCase))
							returnAppFile = fileFullpath;

						// Parent folders are created here as well, because a file entry may come
						// without a directory entry before it.
						Directory.CreateDirectory(Path.GetDirectoryName(fileFullpath));
						FileStream fileStream = File.Create(fileFullpath);

						int sourceBytes = 2048; byte[] buffer = new byte[2048];
						while (true)
						{
							// Read returns zero at the end of the current entry, not of the whole
							// archive, which ends the copy for this one file.
							sourceBytes = zipInputStream.Read(buffer, 0, buffer.Length);
							if (sourceBytes > 0)
							{
								fileStream.Write(buffer, 0, sourceBytes);
							}
							else
							{
								break;
							}
						}
						fileStream.Close();
					} // end if (fileName != string.Empty)
				}

				zipInputStream.Close();
			}
			catch (Exception)
			{
				throw;
			}

			// If several entries are named AppFile.csv, ignoring case, the last one extracted is
			// returned.
			return returnAppFile;
		}

		/// <summary>
		/// Resolves both paths to absolute form, removing any "..", and checks that the candidate
		/// begins with the base folder, ignoring case.
		/// </summary>
		private static bool IsInsideFolder(string baseFolder, string candidatePath)
		{
			// The trailing separator stops a sibling from matching, e.g. base C:\out\ does not
			// prefix C:\outdir\a.
			string basePath = Path.GetFullPath(baseFolder + @"\");
			string fullPath = Path.GetFullPath(candidatePath);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}
	}
}
