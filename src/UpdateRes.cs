/*
 * Downloads the files in which a server file list differs from the local one, with at most
 * mMaxDownLoadingCount requests at a time held in the slots of downLoadingDataInfoArray.
 * DoUpdateSelf moves queue heads into free slots and starts a WWWDownLoad coroutine for each,
 * which writes the bytes to a per-slot temp file and moves it under localBundlePath.
 * FileDownLoaded frees the slot, records the file in LocalDataListInfo or in m_DownFiledData,
 * sends progress and calls DoUpdateSelf again. When queue and slots are empty, DownloadResEnd
 * retries the failed files once before calling OnUpdateEnd.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class UpdateRes : MonoBehaviour 
{
    public delegate void VOIDDeglate(bool complete, int errorCode);
    public VOIDDeglate OnUpdateEnd;
    
	public List<DataInfo> m_DownData = new List<DataInfo>();
	private List<DataInfo> m_RemoveData = new List<DataInfo>();
	
	public List<DataInfo> m_DownFiledData = new List<DataInfo>();
	
	protected int mDownLoadingCount = 0;
	public int mMaxDownLoadingCount = 4;
    
    public static int[] InstallFileDataNum = new int[]{15, 15, 10, 10};
    /// <summary>
    /// Compared with the summed DataInfo.Size of the queue; above it on a carrier network the
    /// download waits for a prompt.
    /// </summary>
    public static uint QuietDownloadSize = 5120000;
    
    /// <summary>
    /// Set only by DownloadResEnd when failed files are retried; it keeps the first pass's file
    /// total and makes a second failure final.
    /// </summary>
    private bool m_RestartLoad = false;//是否重新下载
    
    private int m_TotalDownLoadCount = 0;
    private uint m_CurDownloadCount = 0;
    
	private string m_CachePath = String.Empty;
	private string CachePath
	{
		get
		{
			if (String.IsNullOrEmpty(m_CachePath))
			{
				m_CachePath = ResourcesPath.localPath + "/temp/";
			}
			return m_CachePath;
		}
	}
	

    private int m_DownLoadedIndex = 0;
    private uint m_TotalDownLoadSize = 0;
	private uint m_CurDownloadSize = 0;
	protected DataInfo[] mDownLoadingDataInfoArray;
	/// <summary>
	/// Built on first use with mMaxDownLoadingCount null slots; a slot holds the DataInfo being
	/// fetched and is null when free. Once built it is never resized.
	/// </summary>
	protected DataInfo[] downLoadingDataInfoArray
	{
		get
		{
			if(mDownLoadingDataInfoArray == null || mDownLoadingDataInfoArray.Length == 0)
			{
				mDownLoadingDataInfoArray = new DataInfo[mMaxDownLoadingCount];
				for(int i_index = 0; i_index < mMaxDownLoadingCount; ++i_index)
				{
					mDownLoadingDataInfoArray[i_index] = null;
				}
			}
			return mDownLoadingDataInfoArray;
		}
	}
	
	bool isDownLoading
	{
		get
		{
			for(int i_index = 0; i_index < downLoadingDataInfoArray.Length; ++i_index)
			{
				if(downLoadingDataInfoArray[i_index] != null)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	bool fullDownLoading
	{
		get
		{
			for(int i_index = 0; i_index < downLoadingDataInfoArray.Length; ++i_index)
			{
				if(downLoadingDataInfoArray[i_index] == null)
				{
					return false;
				}
			}
			return true;
		}
	}
	
	int downLoadIndex
	{
		get
		{
			for(int i_index = 0; i_index < downLoadingDataInfoArray.Length; ++i_index)
			{
				if(downLoadingDataInfoArray[i_index] == null)
				{
					return i_index;
				}
			}
			return -1;
		}
	}
	
	void OnDestroy()
	{ 
		m_DownData.Clear(); 
		m_RemoveData.Clear();
		m_DownFiledData.Clear();
		OnUpdateEnd = null;
	}
	
	
	//更新	
	public void BeginUpdateRes(ref DataListInfo localList, DataListInfo srvList, VOIDDeglate updateEnd)
	{
		OnUpdateEnd = updateEnd;
		m_RestartLoad = false;
		if(localList == null)
		{
			localList = new DataListInfo();
		}
		// m_DownData is passed by ref, so the diff result becomes the download queue directly.
		DataListInfo.GetMiniDiff(ref m_DownData, srvList, localList);
		TryContinueDownLoad();
	}
	
	private void TryContinueDownLoad()
	{
		for(int i_index = 0; i_index < m_DownData.Count ; ++i_index)
		{
			m_TotalDownLoadSize += m_DownData[i_index].Size;
		}
		
		// Example: 6,000,000 queued on a carrier network exceeds 5,120,000, so ShowNetworkTraffic
		// is sent and nothing downloads until the public ContinueDownLoad is called; smaller
		// totals or Wi-Fi start at once.
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
		   && m_TotalDownLoadSize > QuietDownloadSize)
		{
			SendMessage("ShowNetworkTraffic", m_TotalDownLoadSize.ToString());
		}
		else
		{
			ContinueDownLoad(string.Empty);
		}
	}
	
	public void ContinueDownLoad(string param)
	{
		int i_total_file_count = m_DownData.Count;
		if(i_total_file_count > 0)
		{
			// On the retry pass the total stays that of the first pass, so with 100 files and 3
			// retried the counter still reads against 100.
			if(!m_RestartLoad)
			{
				m_TotalDownLoadCount = i_total_file_count;
			}
			// Fields are done count, total count, done size, total size and the size of the file
			// just finished, 0 here since none finished.
			string str_val = string.Format("{0}:{1}:{2}:{3}:{4}", new object[] {m_CurDownloadCount, m_TotalDownLoadCount, 
			    m_CurDownloadSize, m_TotalDownLoadSize, 0});
			SendMessage("ShowDownloadProgress", str_val);
			
			DoUpdateSelf();
		}
		else
		{
			DownloadResEnd();
		}
	}
	
	private void DownloadResEnd()
	{
		// Failures left after the retry pass end the update with failure.
		if(m_RestartLoad && m_DownFiledData.Count > 0)
		{
			if(OnUpdateEnd != null)
			{
				OnUpdateEnd(false, -22512);
			}
			return;
		}
		
		// Failed files become the new queue for one retry pass; an empty failure list falls
		// through to success.
		m_DownData = m_DownFiledData;
		m_DownFiledData = new List<DataInfo>();
		
		if(m_DownData.Count > 0)
		{
			m_RestartLoad = true;
			ContinueDownLoad("");
			return;
		}
		
		if (OnUpdateEnd != null)
		{
			OnUpdateEnd(true, 0);
		}
	}
    
    private void ClearAllCache()
	{
		//清理临时缓存文件夹
		for (int i_index = 0; i_index < downLoadingDataInfoArray.Length; ++i_index)
		{
			// Same per-slot paths WWWDownLoad writes; a successful coroutine moves its file away
			// without yielding, so leftovers come from failed writes or moves.
			string path = string.Format("{0}tmp{1}.txt", CachePath, i_index);
			try
			{
				if (System.IO.File.Exists(path))
				{
					System.IO.File.Delete(path);
				}
			}
			catch (Exception ex)
			{
				string aa = ex.ToString();
				Debug.Log("ex == " + aa);
			}
		}
	}
	
	void SaveFileList()
	{
		// FileMode.Create truncates, so each save replaces the file with the whole current
		// LocalDataListInfo as JSON.
		string path = ResourcesPath.localBundlePath + "filelist.txt";
		string json = JsonMapper.ToJson(UpdateController.instance.LocalDataListInfo);
		FileStream fs = null;
		StreamWriter sw = null;
		try
		{
			fs = new FileStream(path, FileMode.Create);
			sw = new StreamWriter(fs);
			sw.Write(json);
			sw.Flush();
			sw.Close();
			fs.Close();
			sw = null;
			fs = null;
		}
		catch (Exception e)
		{
			if (sw != null)
			{
				sw.Close();
			}
			if(fs != null)
			{
				fs.Close();
			}
			sw = null;
			fs = null;
			string ee = e.ToString();
			Debug.Log(ee);
		}
	}
	
	//自更新
	public void DoUpdateSelf()
	{
		// Checkpoint so records added by FileDownLoaded reach disk during a long download, not
		// only at the end.
		if(m_DownLoadedIndex >= 50)
		{
			m_DownLoadedIndex = 0;
			SaveFileList();
		}
		
		ClearAllCache();
		
		// Ends only when the queue is empty and no slot is busy; with an empty queue but busy
		// slots the loop below does nothing and the last FileDownLoaded finishes the run.
		if(m_DownData.Count <= 0 && !isDownLoading)
		{	
			SaveFileList();
			DownloadResEnd();
			return;
		}
		
		try
		{
			if (!System.IO.Directory.Exists(CachePath))
			{
				System.IO.Directory.CreateDirectory(CachePath);
			}
		}
		catch (Exception e)
		{
			string ee = e.ToString();
			Debug.Log(ee);
			if (OnUpdateEnd != null)
			{
				OnUpdateEnd(false, -22512);
			}
			return;
		}
		
		// Fills free slots from the queue head, dropping null entries, until the queue is empty or
		// all slots are busy.
		while(m_DownData.Count > 0 && !fullDownLoading)
		{
			int i_insert_index = downLoadIndex;
			if(i_insert_index == -1)
			{
				Debug.Log("DoUpdateSelf Error");
				return;
			}
			DataInfo downDataInfo = m_DownData[0];
			if (downDataInfo == null)
			{
				m_DownData.RemoveAt(0);
				continue;
			}
			downLoadingDataInfoArray[i_insert_index] = downDataInfo;
			m_DownData.RemoveAt(0);
			StartCoroutine(WWWDownLoad(downDataInfo.DataPath, string.Format("{0}tmp{1}.txt", CachePath, i_insert_index), i_insert_index));
		}
	}
	
	private IEnumerator WWWDownLoad(string url, string filePath, int index)
	{
		DataInfo downLoadDataInfo = downLoadingDataInfoArray[index];
		if (downLoadDataInfo == null)
		{
			Debug.Log("WWWDownLoad Error");
			FileDownLoaded(index, false);
			yield break;
		}
		
		string downUrl = ServiceManager.GetInstance().DataPath + url;
		
		WWW www = new WWW(downUrl);
		yield return www;
		m_DownLoadedIndex++;
		if (!string.IsNullOrEmpty(www.error))
		{
			www.Dispose();
			FileDownLoaded(index, false);
			yield break;
		}
		try
		{
			byte[] bytes = www.bytes;
			www.Dispose();
			int bytelen = bytes.Length;
			using (FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				fs.Position = 0;
				fs.Write(bytes, 0, bytelen);
				fs.Flush();
				fs.Close();
			}
		}
		catch (Exception ex2)
		{
			Debug.Log("url = " + url + ", filePath = " + filePath + ",  " + ex2.ToString());
			FileDownLoaded(index, false);
			yield break;
		}
		
		FileInfo file = new FileInfo(filePath);
		string newPath = string.Format("{0}{1}", ResourcesPath.localBundlePath, downLoadDataInfo.DataPath);
		// Rejects a DataPath that resolves outside localBundlePath, such as one climbing out with
		// "..".
		if (!IsInsideFolder(ResourcesPath.localBundlePath, newPath))
		{
			Debug.Log("url = " + url + ", invalid local path");
			FileDownLoaded(index, false);
			yield break;
		}
		string dictPath = Path.GetDirectoryName(newPath);
		
		try
		{
			if(!Directory.Exists(dictPath))
			{
				Directory.CreateDirectory(dictPath);
			}
			
			// MoveTo throws when the target exists, so an old copy is deleted first.
			if(File.Exists(newPath))
			{
				File.Delete(newPath);
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
			FileDownLoaded(index, false);
			yield break;
		}
		try
		{
			file.MoveTo(newPath);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
			FileDownLoaded(index, false);
			yield break;
		}
		
		FileDownLoaded(index, true);
	}
	
	private static bool IsInsideFolder(string baseFolder, string path)
	{
		try
		{
			// A trailing separator on baseFolder is kept on the resolved root, so with root
			// "/data/b/" the path "/data/bc/x" fails; full must be longer than root, so root
			// itself fails. Resolution errors give false.
			bool hasSeparator = String.IsNullOrEmpty(baseFolder)
				|| baseFolder.EndsWith("/") || baseFolder.EndsWith("\\");
			string root = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
			if (hasSeparator && !root.EndsWith(Path.DirectorySeparatorChar.ToString())
				&& !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(path);
			return full.Length > root.Length && full.StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}
	
	private void FileDownLoaded(int param, bool complete)
	{
		if(downLoadingDataInfoArray == null)
		{
			return;
		}
		int i_insert_index = param;
		if(i_insert_index < 0 || i_insert_index >= downLoadingDataInfoArray.Length)
		{
			Debug.LogError("FileDownLoaded Error2 param = " + param);
			return;
		}
		
		DataInfo resNode = downLoadingDataInfoArray[i_insert_index];
		if(resNode == null)
		{
			Debug.LogError("FileDownLoaded Error3 param = " + param);
			return;
		}
		
		if(complete)
		{
			// Success counts toward progress and adds the file with its CRC to LocalDataListInfo;
			// the returned entry, if any, gets StreamFile false.
			m_CurDownloadCount++;
			m_CurDownloadSize += resNode.Size;
            
            // 更新本地文件信息数据，用作记录
            DataInfo sourceFile = UpdateController.instance.LocalDataListInfo.AddDataInfo(resNode.DataPath, resNode.CRC, 0);
            if (sourceFile != null)
            {
                sourceFile.StreamFile = false;
            }
		}
		else
		{
			m_DownFiledData.Add(resNode);
		}
		
		downLoadingDataInfoArray[i_insert_index] = null;
		string str_val = string.Format("{0}:{1}:{2}:{3}:{4}", new object[] {m_CurDownloadCount, m_TotalDownLoadCount, 
		    m_CurDownloadSize, m_TotalDownLoadSize, resNode.Size});
		SendMessage("ShowDownloadProgress", str_val);
		
		DoUpdateSelf();
	}
}
