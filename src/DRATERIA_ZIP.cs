/*
 * Unpacks a ZIP archive with SharpZipLib, reading it from a file path or a byte array, hands each
 * entry's bytes to caller delegates, and writes matching entries under an output directory.
 * Callers set options through the setters (output path and filters, ignore filters, password),
 * then run either DecompressAsync, a Unity coroutine that yields after each read chunk and reports
 * progress, or Decompress, which runs to the end at once. Both use the same filter helpers and
 * GetOutputDirectory, which rejects entries that resolve outside the output root. Failures are
 * recorded in mErrorString.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

public class DRATERIA_ZIP 
{
	/// <summary>
	/// Callback signatures; each receives the id passed to the constructor so one handler can serve
	/// several instances.
	/// </summary>
	public delegate void delegateGetEntryCount(int id , int count);
	public delegate void delegateEntryComplete(int id , string entryPath , byte[] entryBytes , bool isDirectory);
	/// <summary>
	/// progress is a 0..1 fraction of the entry's work; isRead is false when the file already
	/// existed and was skipped.
	/// </summary>
	public delegate void delegateEntryProgress(int id , string entryPath , float progress , bool isRead);
	public delegate void delegateZIPComplete(int id);
	public delegate void delegateError(int id , string errorstring);
	
	/// <summary>
	/// Chunk size per read in DecompressAsync: 131072 bytes, so the coroutine yields once per 128
	/// KB decompressed.
	/// </summary>
	public readonly int READ_BUFFER_SIZE = 1024*128;
	
	delegateEntryProgress mOnEntryProgressHandler = null;
	delegateEntryComplete mOnEntryCompleteHandler = null;
	delegateZIPComplete mOnZIPCompleteHandler = null;
	delegateError mOnErrorHandler = null;
	
	string mOutputPath = string.Empty;
	int mID;
	/// <summary>
	/// Null or empty means no entry is written to disk, even with an output path set.
	/// </summary>
	string[] mOutputFilters = null;
	string[] mIgnoreFilters = null;
	string mPassword = string.Empty;
	string mInputFilePath = string.Empty;
	/// <summary>
	/// Used only when mInputFilePath is empty; the file path wins if both were somehow set.
	/// </summary>
	byte[] mInputBytes = null;
	string mErrorString = string.Empty;
	
	
	public DRATERIA_ZIP(int id,string inputFilePath)
	{
		mID = id;
		mInputFilePath = inputFilePath;
	}
	
	public DRATERIA_ZIP(int id,byte[] inputBytes)
	{
		mID = id;
		mInputBytes = inputBytes;
	}
	
	public void SetOutputPath(string path)
	{
		// "*.*" makes IsFileOutput accept every entry.
		SetOutputPath(path,new string[1]{"*.*"});
	}
	
	public void SetOutputPath(string path,string[] filters)
	{
		mOutputPath = path;
		mOutputFilters = filters;
	}
	
	public void SetIgnoreFilter(string[] filters)
	{
		mIgnoreFilters = filters;
	}
	
	public void SetPassword(string password)
	{
		mPassword = password;
	}
	
	/// <summary>
	/// Patterns compare case-insensitively against the bare file name: "*.*" matches all, "*.png"
	/// matches by extension (e.g. "Icon.PNG"), "readme.*" matches by name without extension, and
	/// anything else must equal the whole name. Used only by DecompressAsync.
	/// </summary>
	bool IsIgnoreFile(string entryName)
	{
		if(mIgnoreFilters==null || mIgnoreFilters.Length<=0) return false;
		
		foreach(string filter in mIgnoreFilters)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(filter).ToLower();
			string ext = System.IO.Path.GetExtension(filter).ToLower();
			if(name=="*" && ext==".*") return true;
			if(name=="*" && System.IO.Path.GetExtension(entryName).ToLower()==ext) return true;
			if(ext==".*" && System.IO.Path.GetFileNameWithoutExtension(entryName).ToLower()==name) return true;
			if(filter.ToLower()==entryName.ToLower()) return true;
		}
		
		return false;
	}
	
	bool IsFileOutput(string entryName)
	{
		// Same pattern rules as IsIgnoreFile, but nothing is output unless an output path is also
		// set.
		if(string.IsNullOrEmpty(mOutputPath) || mOutputFilters==null || mOutputFilters.Length<=0) return false;
		
		foreach(string filter in mOutputFilters)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(filter).ToLower();
			string ext = System.IO.Path.GetExtension(filter).ToLower();
			if(name=="*" && ext==".*") return true;
			if(name=="*" && System.IO.Path.GetExtension(entryName).ToLower()==ext) return true;
			if(ext==".*" && System.IO.Path.GetFileNameWithoutExtension(entryName).ToLower()==name) return true;
			if(filter.ToLower()==entryName.ToLower()) return true;
		}
		
		return false;
	}
	
	string GetOutputDirectory(string zipEntryName)
	{
		// Rebuilds the entry's archive subfolder under the output root, e.g. root "out" and entry
		// "a/b.txt" give "out/a".
		string destDir = System.IO.Path.Combine(mOutputPath , System.IO.Path.GetDirectoryName(zipEntryName));
		string baseFull = System.IO.Path.GetFullPath(mOutputPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
		string destFull = System.IO.Path.GetFullPath(destDir).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
		// Both sides are full paths with trailing separators trimmed; appending a separator stops
		// "out2" from passing as inside "out". An entry like "../x.txt" resolves above the root
		// and gets null. The comparison is ordinal, so case differences count.
		if(destFull==baseFull || destFull.StartsWith(baseFull + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal)) return destDir;
		return null;
	}
	
	Stream GetStream()
	{
		// Empty input bytes are an error here; a missing file surfaces as an exception from the
		// FileStream constructor instead.
		if(string.IsNullOrEmpty(mInputFilePath))
		{
			if(mInputBytes==null || mInputBytes.Length<=0)
			{
				mErrorString = "DRATERIA_ZIP : Input file or Input bytes is null!";
				return null;
			}
			
			return new MemoryStream(mInputBytes);
		}
		else
		{
			return new FileStream(mInputFilePath, FileMode.Open , FileAccess.Read , FileShare.Read);
		}
	}
	
	/// <summary>
	/// Must be driven by StartCoroutine or by calling MoveNext. Ends by calling the error handler
	/// with mErrorString if any step failed, otherwise the completion handler.
	/// </summary>
	public IEnumerator DecompressAsync(delegateGetEntryCount entryCountHandler,
									 delegateEntryProgress entryProgressHandler,
									  delegateEntryComplete entryHandler,
									  delegateZIPComplete completeHandler,
									  delegateError errorHandler)
	{
		mOnEntryProgressHandler = entryProgressHandler;
		mOnEntryCompleteHandler = entryHandler;
		mOnZIPCompleteHandler = completeHandler;
		mOnErrorHandler = errorHandler;
		
		bool isFail = false;
		
		Stream inputStream = GetStream();
		if(inputStream==null) isFail = true;
		
		if(inputStream!=null && isFail==false)
		{	
			ZipFile zipFile = null;
			try
			{	
				zipFile = new ZipFile(inputStream);
				
				if(entryCountHandler!=null && zipFile!=null) entryCountHandler(mID , (int)zipFile.Count);
			}
			catch(System.Exception ex)
			{ 
				mErrorString = ex.ToString();
				isFail = true;
			}
			
			if(isFail==false && zipFile==null)
			{
				mErrorString = "Zip File is null! ";
				isFail = true;
			}
			
			
			if(isFail && zipFile!=null)
			{
				// Releases the archive when counting entries failed after it was opened.
				zipFile.Close();
			}
			
			if(isFail==false && zipFile!=null)
			{
				// Set before iterating so encrypted entries can be opened.
				zipFile.Password = mPassword;
			
				foreach(ZipEntry zEntry in zipFile)
				{
					// A failure on one entry stops all later entries from being processed.
					if(isFail) break;
				
					// Directory parts are dropped; callbacks get the bare name unless the entry is
					// written, in which case they get the destination path.
					string entryName = Path.GetFileName(zEntry.Name);
					string entryPath = entryName;
					
					if(zEntry.IsDirectory)
					{ 
						if(mOnEntryCompleteHandler!=null) mOnEntryCompleteHandler(mID,entryPath,null,true);
						continue; 
					}
					
					if(IsIgnoreFile(entryName))
					{
						Debug.Log("============== Ignore reading ZIP:"+entryName);
						// Ignored entries are not read and are reported with null bytes.
						if(mOnEntryCompleteHandler!=null) mOnEntryCompleteHandler(mID,entryPath,null,false);
						continue;
					}
					
					bool fileOut = IsFileOutput(entryName);
					
					byte[] readBuffer = new byte[READ_BUFFER_SIZE];
					byte[] entryBuffer = null;
					DateTime startTick = System.DateTime.Now;
					
					Debug.Log("============== reading ZIP:"+entryName);
					
					Stream zipStream = null;
					try {
						zipStream = zipFile.GetInputStream(zEntry);	
					}
					catch(System.Exception ex)
					{
						mErrorString = ex.ToString();
						isFail = true;
					}
					
					float progressSize = zEntry.Size;
					// The entry is read twice when written to disk (into memory, then into the
					// file), so the denominator doubles: a 1000-byte entry reaches 0.5 after the
					// memory pass and 1.0 after the file pass.
					float progress = fileOut==false? progressSize: progressSize*2.0f;
				
					float totalProgress = 0.0f;
				
					if(isFail==false)
					{
						bool copying = true;
					
						MemoryStream mem = new MemoryStream();
				
						while (copying) 
						{
							int bytesRead = 0;
							try {
								bytesRead = zipStream.Read(readBuffer, 0, READ_BUFFER_SIZE);
							}
							catch(System.Exception ex)
							{
								mErrorString = ex.ToString();isFail = true; break;
							}
							if(bytesRead > 0) 
							{
								try {
									mem.Write(readBuffer , 0 , bytesRead);
									totalProgress+= bytesRead;
								}
								catch(System.Exception ex)
								{ 
									mErrorString = ex.ToString();isFail = true; break; 
								}
								if(mOnEntryProgressHandler!=null && isFail==false) mOnEntryProgressHandler(mID,entryPath,totalProgress/progress,true);
								
								// Yields one frame per chunk so large entries don't block Unity's
								// frame.
								yield return null;
							}
							else
							{ 
								// A zero-byte read marks the end of the entry; only then is
								// entryBuffer set.
								mem.Flush();
								entryBuffer = mem.ToArray();
								copying = false; 
							}
						}
				
						if(mem!=null) mem.Close();
					}
					
					// A zero-length entry is logged as failed here but is not an error: the check
					// below only fails on a null buffer.
					if(isFail || entryBuffer==null || entryBuffer.Length<=0)
					{
						Debug.Log(string.Format("Fail Reading({0}) =========== [{1}] ms",entryPath,(System.DateTime.Now-startTick).TotalMilliseconds));
				
					}
					else
					{
						Debug.Log(string.Format("End Reading({0} bytes) =========== [{1}] ms",entryBuffer.Length,(System.DateTime.Now-startTick).TotalMilliseconds));
					}
					
					if(isFail==false)
					{
						if(entryBuffer==null) 
						{
							mErrorString = "Invalid EntryBuffer:"+entryPath;
							isFail = true;	
						}
					}
					
					string destDir = null;
					if(fileOut && isFail==false)
					{
						// Uses the full entry name so archive subfolders are recreated under the
						// output path.
						destDir = GetOutputDirectory(zEntry.Name);
						if(destDir==null)
						{
							mErrorString = "Invalid entry path:"+zEntry.Name;
							isFail = true;
						}
					}
					
					if(fileOut && isFail==false)
					{
						startTick = System.DateTime.Now;
				
						Debug.Log("============== writing ZIP entry");
					
						try
						{
							if(!System.IO.Directory.Exists(destDir)) System.IO.Directory.CreateDirectory(destDir); 
						}
						catch(System.Exception ex)
						{
							mErrorString = ex.ToString();
							isFail = true;
						}
					
						entryPath = System.IO.Path.Combine(destDir,entryName);
						bool fileexist = false;
						try
						{ 
							// An existing file is left untouched; an exception while checking is
							// swallowed and treated as "not there".
							if(System.IO.File.Exists(entryPath)) fileexist = true;
						}
						catch
						{
										
						}
					
						
						if(fileexist==false)
						{
							FileStream writer = null;
							try
							{
								writer = new FileStream(entryPath , FileMode.Create, FileAccess.Write , FileShare.Write);
							
								// The first stream has already reached its end, so the entry is
								// reopened to copy it again into the file.
								if(zipStream!=null) zipStream.Close();
						
								zipStream = zipFile.GetInputStream(zEntry);	
							}
							catch(System.Exception ex)
							{
								mErrorString = ex.ToString();
								isFail = true;
							}
							
							if(isFail==false)
							{
								bool copying = true;
							
								while (copying) 
								{
									int bytesRead = 0;
									try {
										bytesRead = zipStream.Read(readBuffer, 0, READ_BUFFER_SIZE);
									}
									catch(System.Exception ex)
									{
										mErrorString = ex.ToString();isFail = true; break;
									}
									if(bytesRead > 0) 
									{
										try {
											writer.Write(readBuffer , 0 , bytesRead);
											totalProgress+= bytesRead;
										}
										catch(System.Exception ex)
										{ 
											mErrorString = ex.ToString();isFail = true; break; }
										if(mOnEntryProgressHandler!=null) mOnEntryProgressHandler(mID,entryPath,totalProgress/progress,true);
								
										yield return null;
									}
									else
									{ 
										writer.Flush();
										copying = false; 
									}
								}
							}
							
							if(writer!=null) writer.Close();
						}
						else
						{
							// Skipped files jump straight to full progress, with isRead false.
							if(mOnEntryProgressHandler!=null) mOnEntryProgressHandler(mID,entryPath,1.0f,false);	
						}
					
						if(isFail || entryBuffer==null)
						{
							Debug.Log(string.Format("End writing failed!({0}) =========== [{1}] ms",System.IO.Path.GetFileName(entryPath),(System.DateTime.Now-startTick).TotalMilliseconds));
				
						}
						else
						{
							Debug.Log(string.Format("End writing({0}/{1}bytes) =========== [{2}] ms",System.IO.Path.GetFileName(entryPath),entryBuffer.Length,(System.DateTime.Now-startTick).TotalMilliseconds));
						}
					}
				
					if(zipStream!=null) zipStream.Close();
				
					// Only successful entries are reported; entryBuffer holds the whole
					// decompressed content.
					if(mOnEntryCompleteHandler!=null && isFail==false) mOnEntryCompleteHandler(mID,entryPath,entryBuffer,false);
					yield return null;			
				}
			}
			
			if(zipFile!=null)
			{
				// Makes Close also close inputStream; the explicit close below then runs on an
				// already closed stream.
				zipFile.IsStreamOwner = true;
				zipFile.Close();	
			}
		}
		
		if(inputStream!=null) inputStream.Close();
		
		if(isFail)
		{
			if(mOnErrorHandler!=null) mOnErrorHandler(mID,mErrorString);
		}
		else
		{
			if(mOnZIPCompleteHandler!=null) mOnZIPCompleteHandler(mID);
		}
	}
	
	/// <summary>
	/// Reads each entry whole into memory and writes it out if the output filters match. Ignore
	/// filters and progress callbacks are not used. Any exception aborts the run and returns false
	/// with mErrorString set; no error delegate is called.
	/// </summary>
	public bool Decompress(delegateGetEntryCount entryCountHandler,
							delegateEntryComplete entryHandler,
							  delegateZIPComplete completeHandler)
	{
		Stream inputStream = GetStream();
		if(inputStream==null) return false;
		
		mOnEntryCompleteHandler = entryHandler;
		mOnZIPCompleteHandler = completeHandler;
		
		ZipFile zipFile = null;
		FileStream writer = null;
		string destDir = string.Empty;
		string entryPath = string.Empty;
		
		try
		{
			zipFile = new ZipFile(inputStream);
			zipFile.Password = mPassword;
			
			if(zipFile==null) 
			{ 
				mErrorString = "ZipFile is null!";
				return false; 
			}
			
			if(entryCountHandler!=null) entryCountHandler(mID , (int)zipFile.Count);
			
			foreach(ZipEntry zEntry in zipFile)
			{
				string entryName = Path.GetFileName(zEntry.Name);
				entryPath = entryName;
				
				if(zEntry.IsDirectory)
				{
					if(mOnEntryCompleteHandler!=null) mOnEntryCompleteHandler(mID,entryPath,null,true);
					continue;	
				}
				
				bool fileOut = IsFileOutput(entryName);
				
				// Buffer is sized from the entry's declared uncompressed size.
				byte[] buffer = new byte[zEntry.Size];
				Stream zipstream = zipFile.GetInputStream(zEntry);
				int offset = 0;
				// Read may return fewer bytes than asked, so this loops until the buffer fills or
				// the stream ends early.
				while(offset < buffer.Length)
				{
					int bytesRead = zipstream.Read(buffer , offset, buffer.Length - offset);
					if(bytesRead <= 0) break;
					offset += bytesRead;
				}
				
				if(fileOut)
				{
					destDir = GetOutputDirectory(zEntry.Name);
					// Thrown inside the try, so it ends in the catch below and the method returns
					// false.
					if(destDir==null) throw new IOException("Invalid entry path:"+zEntry.Name);
					if(!System.IO.Directory.Exists(destDir)) System.IO.Directory.CreateDirectory(destDir); 
					entryPath = System.IO.Path.Combine(destDir,entryName);
					// FileMode.Create overwrites existing files, unlike DecompressAsync, which
					// skips them.
					writer =new FileStream(entryPath , FileMode.Create, FileAccess.Write , FileShare.Write);
					writer.Write(buffer , 0 , buffer.Length);
				}
				
				// Nulling the writer keeps the finally block from closing it a second time.
				if(writer!=null) { writer.Close(); writer = null; }
				
				if(mOnEntryCompleteHandler!=null) mOnEntryCompleteHandler(mID,entryPath,buffer,false);
				
			}
		}
		
		catch(Exception e)
		{
			Debug.LogWarning(e.ToString());
			mErrorString = e.ToString();
			return false;
		}
		finally
		{
			if(writer!=null) writer.Close();
			if(zipFile!=null) 
			{
				zipFile.IsStreamOwner = true;
				zipFile.Close();
			}
			if(inputStream!=null) inputStream.Close();
		}
		
		// Reached only on success, since the catch returns before this point.
		if(mOnZIPCompleteHandler!=null) mOnZIPCompleteHandler(mID);
		
		return true;
	}
	
	public void Compress()
	{
			
	}
	
}
