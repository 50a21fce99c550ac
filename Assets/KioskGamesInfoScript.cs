/*
 * Keeps a kiosk's game list and game pictures, preferring copies in the persistent data folder and
 * falling back to the bundled CSV and Resources assets. Awake clears stale persistent files
 * against the bundled resource date, then loads the CSV into two sorted lists. Sync refreshes the
 * CSV over HTTP on the caller's thread and then starts a worker thread that downloads one PNG per
 * game id. A timestamp in a ".meta" file beside each download decides whether the server copy is
 * newer, and a marker file records a complete picture pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using System;

public class KioskGamesInfoScript : MonoBehaviour {

	/// <summary>
	/// Date of the bundled resources; Awake combines these three fields into mResourcesDateTime,
	/// the baseline every server timestamp must beat.
	/// </summary>
	public int ResourcesDateYear=2014;
	public int ResourcesDateMonth=4;
	public int ResourcesDateDay=18;

	/// <summary>
	/// The same row arrays keyed two ways: by name (column 1), which fixes the index order used by
	/// the getters, and by id (column 0), which drives picture downloads and cleanup.
	/// </summary>
	private SortedList<string,string[]> mCsvListName = new SortedList<string,string[]>();
	private SortedList<string,string[]> mCsvListId = new SortedList<string,string[]>();

	public TextAsset Csv;
	public string ResourcesFolder;

	private string mServerDataPath = "http://games.example/mytopgame/gameData/";
	private string mServerLogin = "YOUR_USERNAME";
	private string mServerPassword = "YOUR_PASSWORD";
	private string mCsvFilename = "mytopgame-metadata.csv";
	private string mSyncFile = "synchronized.meta";
	private string mLatestResDateFile="latest_resources.meta";
	
	
	private string mPersistentDataPath = string.Empty;
	
	private DateTime mResourcesDateTime = new DateTime(2014,4,18);
	private bool mNewServerUpdateFlag;
	
	private Thread mServerSyncThread;
	/// <summary>
	/// Volatile because the worker thread polls it while StopSync sets it from the main thread.
	/// </summary>
	private volatile bool mStopServerSyncThreadFlag;

	// Use this for initialization
	void Awake () {
		mPersistentDataPath = Application.persistentDataPath + "/GamesInfo/";
		Directory.CreateDirectory(mPersistentDataPath);

		mResourcesDateTime = new DateTime(ResourcesDateYear,ResourcesDateMonth,ResourcesDateDay);

		string strLatestResourcesDate=string.Empty;
		DateTime latestResourcesDateTime=new DateTime();
		try {
			// If the file is missing or unparsable, latestResourcesDateTime keeps its default
			// value, which the 1602 check below treats as "no recorded date".
			strLatestResourcesDate=System.IO.File.ReadAllText(mPersistentDataPath + mLatestResDateFile);
			latestResourcesDateTime=DateTime.Parse(strLatestResourcesDate);
		} catch {
		}
		
		try {
			if (latestResourcesDateTime > new DateTime(1602,1,1)) {
				// A build with newer bundled resources wipes every persistent file, this date file
				// included, so stale downloads cannot shadow the new bundle; the date is then
				// rewritten.
				if (latestResourcesDateTime < mResourcesDateTime) {
					string[] PersistentGameFiles=Directory.GetFiles(mPersistentDataPath);
						foreach (string onePersistentFile in PersistentGameFiles) {
							File.Delete(onePersistentFile);
						}
						File.WriteAllText(mPersistentDataPath + mLatestResDateFile,mResourcesDateTime.ToString());
				}
			}
			else {
				File.WriteAllText(mPersistentDataPath + mLatestResDateFile,mResourcesDateTime.ToString());
			}
		} catch {
			
		}
		
		ImportCsv();
	}
	
	void OnDestroy()
	{
		StopSync();
	}
	
	public string GetGameName(int index)
	{
		if (index < 0 || index >= this.mCsvListName.Count) 
			return string.Empty;
		// Index i is the i-th game in name-key order, so GetGameName(i) and GetGameId(i) describe
		// the same row.
		return this.mCsvListName.Values[index][1];
	}
	
	public string GetGameId(int index)
	{
		if (index < 0 || index >= this.mCsvListName.Count) 
			return string.Empty;
		return this.mCsvListName.Values[index][0];
	}
	
	public Texture2D GetGameTexture(string gameId)
	{
		Texture2D image = null;
		byte[] imageData = GetGamePicture(gameId);

		if (imageData != null)
		{
			// The 4x4 size is a placeholder; LoadImage replaces it with the decoded PNG's
			// dimensions.
			image = new Texture2D(4,4,TextureFormat.ARGB32,false);
			image.wrapMode = TextureWrapMode.Clamp;
			image.filterMode = FilterMode.Bilinear;
			image.LoadImage(imageData);
		}
		return image;
	}
	
	public byte[] GetGamePicture(string gameId)
	{
		byte[] data = null;
		try 
		{
			data = File.ReadAllBytes(mPersistentDataPath + gameId.Trim() + ".png");
		} 
		catch (Exception e) 
		{
			// Only reached when no downloaded PNG exists; the bundled picture must be a TextAsset,
			// otherwise data stays null.
			object resource = Resources.Load(ResourcesFolder + "/"  + gameId.Trim());
			TextAsset latestGamePicture=null;
			latestGamePicture = resource as TextAsset;
			if (latestGamePicture!=null)
			{
				data =latestGamePicture.bytes;
			}	
		}
			
		return (data != null ? data : null);
	}
	
	
	public int GetNrOfGames(){
		return mCsvListName.Count;
	}
	
	private enum ServerSyncResult
	{
		SSR_NOCHANGES=0,
		SSR_NEWUPDATE=1,
		SSR_ERROR=2
	};

	private ServerSyncResult ServerSyncFile(bool onlyCheckFlag,string serverFile, string username, string password, string destPath, DateTime syncDateTime, int timeout)
	{
		ServerSyncResult result = ServerSyncResult.SSR_ERROR;
		int  localFileLength = 0;
		DateTime  localFileDateTime = new DateTime();
		string localFileName = destPath + Path.GetFileName(serverFile);
		
		// A HEAD request fetches just the server's modification time and length, so an unchanged
		// file costs no download.
		HttpWebRequest request = (HttpWebRequest) HttpWebRequest.Create(serverFile);
		request.Timeout = timeout;
		request.KeepAlive = false;
		request.Credentials = new NetworkCredential(username, password);
		request.Method = WebRequestMethods.Http.Head;
		HttpWebResponse response = null;
		
		try 
		{
			response = (HttpWebResponse)request.GetResponse();
			localFileDateTime = response.LastModified;
			localFileLength = (int)response.ContentLength;
		} 
		catch (Exception ex) 
		{
			return ServerSyncResult.SSR_ERROR;
		} 
		finally 
		{
			if (response != null) response.Close();
			request.Abort();
		}
		
		string localMetaDateTimeString=string.Empty;
		DateTime localMetaDateTime= new DateTime();
		try 
		{
			localMetaDateTimeString = System.IO.File.ReadAllText(localFileName + ".meta");
			localMetaDateTime=DateTime.Parse(localMetaDateTimeString);
			// A readable .meta overrides the passed-in date, so a file downloaded earlier is
			// compared against its own server time rather than the resource date.
			if (localMetaDateTime > new DateTime(1602,1,1)) {
				syncDateTime = localMetaDateTime;
			}
		} 
		catch {
		}	
		
		// Example: with no .meta, a server file modified after the resource date gives NEWUPDATE;
		// after download the .meta holds that same time, so the next call returns NOCHANGES.
		if (syncDateTime >= localFileDateTime)
		{
			return ServerSyncResult.SSR_NOCHANGES;
		}
		
		// Check-only mode reports a newer file without downloading or writing anything.
		if (onlyCheckFlag)
		{
			return ServerSyncResult.SSR_NEWUPDATE;
		}
		
		request = (HttpWebRequest) HttpWebRequest.Create(serverFile);
		request.Timeout = timeout;
		request.KeepAlive = false;
		request.Credentials = new NetworkCredential(username, password);
		request.Method = WebRequestMethods.Http.Get;
		
		//Conseguimos la respuesta del servidor
		Stream  responseStream = null;
		BinaryReader binaryReadStream = null;
		bool errorFlag = false;
		try 
		{
			response = (HttpWebResponse)request.GetResponse();
			responseStream = response.GetResponseStream();
			binaryReadStream = new BinaryReader(responseStream);
		}
		catch (Exception ex2)
		{
			// A failed GET leaves result at SSR_ERROR and skips writing, so the old file and .meta
			// stay as they were.
			errorFlag = true;
		}
		
		if (!errorFlag)
		{
			try 
			{
				//Genramos el fichero y lo grabamos en la direccion especificada
				// Written beside the file and then moved over it, so a reader never sees a partly
				// written file.
				System.IO.File.WriteAllBytes(localFileName + ".part", binaryReadStream.ReadBytes(localFileLength));
				System.IO.File.Move(localFileName + ".part", localFileName, true);
				// The .meta is written only after the move succeeds, so a recorded timestamp
				// always matches a completed file.
				System.IO.File.WriteAllText(localFileName + ".meta",localFileDateTime.ToString());
				result = ServerSyncResult.SSR_NEWUPDATE;
			}
			catch (Exception e1)
			{
				print ("GamesInfoFtpSyncWrite Exception!!! " + e1.ToString() + "  " + e1.Message);
				System.IO.File.Delete(localFileName);
				System.IO.File.Delete(localFileName + ".meta");
			}
		}
		
		if (binaryReadStream!=null) binaryReadStream.Close();
		if (responseStream!=null) responseStream.Close();
		if (response!=null) response.Close();
		request.Abort();
		return result;
	}

	public bool IsNewUpdate
	{
		get 
		{
			// While the worker thread runs this reports false without contacting the server.
			if (mServerSyncThread == null || !mServerSyncThread.IsAlive)
				if (ServerSyncFile(true,mServerDataPath + mCsvFilename,mServerLogin,mServerPassword,mPersistentDataPath,mResourcesDateTime,10000) == ServerSyncResult.SSR_NEWUPDATE)
					return true;
			
			return false;
		}
	}

	public void Sync()
	{
		if (mServerSyncThread == null || !mServerSyncThread.IsAlive)
		{
			// The CSV is fetched synchronously here, so this call can block for up to the
			// 10-second timeouts.
			ServerSyncResult CsvSyncResult=ServerSyncFile(false,mServerDataPath + mCsvFilename,mServerLogin,mServerPassword,mPersistentDataPath,mResourcesDateTime,10000);
			if (CsvSyncResult == ServerSyncResult.SSR_NEWUPDATE) 
			{
				// Deleting the marker before re-import means a new CSV always forces a fresh
				// picture pass.
				System.IO.File.Delete(mPersistentDataPath + mSyncFile);
				ImportCsv();
			}
			// A missing marker also restarts the picture pass, which resumes an earlier run that
			// was stopped or failed.
			if ( (CsvSyncResult == ServerSyncResult.SSR_NEWUPDATE) || (!System.IO.File.Exists(mPersistentDataPath + mSyncFile)))
			{
				mStopServerSyncThreadFlag = false;
				mServerSyncThread = new Thread(ServerSyncThread);
				mServerSyncThread.Start ();
			}
		}
	}
	
	public void StopSync()
	{
		if (mServerSyncThread != null)
		{
			mStopServerSyncThreadFlag = true;
			// Join waits for the worker to notice the flag, which happens between files or during
			// the retry wait; a download already in progress completes first.
			mServerSyncThread.Join();
			mServerSyncThread = null;
		}
	}
	
	void ServerSyncThread()
	{
		//deleting photos from persistent data path
		try 
		{
			string[] fileList = System.IO.Directory.GetFiles(mPersistentDataPath,"*.png");
			foreach (string fp in fileList) 
			{
				// Pictures whose file name is not a current game id are removed along with their
				// .meta files.
				if (!mCsvListId.ContainsKey(System.IO.Path.GetFileNameWithoutExtension(fp)))
				{
					File.Delete(fp);
					File.Delete(fp + ".meta");
				}
			}
		} 
		catch 
		{
		}
		
		bool erroFlag = false;
		while (true)
		{
			erroFlag = false;
			foreach (string gameId in mCsvListId.Keys)
			{
				if (mStopServerSyncThreadFlag) 
					return;
				// Each picture gets a 100-second timeout, ten times the CSV's.
				if (ServerSyncFile(false,mServerDataPath + gameId + ".png",mServerLogin,mServerPassword,mPersistentDataPath,mResourcesDateTime,100000) == ServerSyncResult.SSR_ERROR)
					erroFlag = true;
				Thread.Sleep(1);
			}
			if (erroFlag) 
			{
				// After any failed picture, waits 600 × 100 ms = 60 s, then retries the whole
				// list; files already current return SSR_NOCHANGES cheaply. A retry without
				// failures ends the loop.
				for (int t = 0; t < 600; t++) 
				{
					Thread.Sleep(100);
					if (mStopServerSyncThreadFlag) 
						return;
				}
			}
			else
			{
				break;
			}
		}
		
		// Reached only after a pass with no errors; this marker lets Sync skip the picture thread
		// next time.
		System.IO.File.WriteAllText(mPersistentDataPath + mSyncFile,"synchronized");
	}
	
	void ImportCsv(){
		mCsvListName.Clear();
		mCsvListId.Clear();
		string csvContent = string.Empty;
		try
		{
			// The persistent CSV, written by a successful sync, wins over the bundled Csv asset.
			csvContent = System.IO.File.ReadAllText(mPersistentDataPath + mCsvFilename, Encoding.GetEncoding("ISO-8859-1"));
		}
		catch
		{
			//default resource file
			Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
			csvContent = encoding.GetString(Csv.bytes); 
		}
			
		string [] stringSeparators = new string[] {"\r","\n"};
		// Blank lines disappear here, so the first non-empty line is taken as the header.
		string[] csv = csvContent.Split(stringSeparators,StringSplitOptions.RemoveEmptyEntries);
		if (csv == null || csv.Length == 0) return;
		stringSeparators[0] = ";";
		// The header's field count fixes every row's width. Example: header "id;name;desc" gives
		// 3, and row "7; Foo" becomes ["7","Foo",""].
		int totalColumns = csv[0].Split(stringSeparators,StringSplitOptions.None).Length;
		for (int t = 1; t < csv.Length; t++)
		{                           
			string [] lineValues = csv[t].Split(stringSeparators,StringSplitOptions.None);
			try
			{
				if(lineValues.Length > 0) 
				{
					for (int i = 0; i < lineValues.Length; i++)
						lineValues[i] = lineValues[i].Trim();
	
					Array.Resize(ref lineValues,totalColumns);
					for (int i = 0; i < lineValues.Length; i++)
						if (lineValues[i] == null) lineValues[i] = string.Empty;
					
					// A row whose name or id repeats one already loaded makes Add throw and is
					// skipped by the catch; if only the id repeats, the row stays in the name list
					// but not the id list. A header with a single column makes every row throw at
					// index 1.
					mCsvListName.Add(lineValues[1],lineValues);
					mCsvListId.Add(lineValues[0],lineValues);
				}       
			}   
			catch
			{
			}
		}
	}
}
