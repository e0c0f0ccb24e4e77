/// <summary>
/// 资源更新器脚本
/// 功能:资源下载,游戏初始化
/// </summary>
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

/// <summary>
/// Unity component that drives resource updating as a state machine. ChangeState runs the exit and
/// entry actions, and Update does the per-state work on every 30th frame. Start creates folders,
/// E_InitRes copies bundled files, E_CheckLocalResInfo hashes local files, and DownloadServerConfig
/// reads the server list. Next, E_GetNeedUpdateFileList compares entries, E_DownloadUpdateRes
/// downloads into Temp, E_CheckDLFiles copies the downloads into place, and then the Login scene
/// loads. Any failure ends in E_UpdaterFailed, and a server force flag ends in E_NeedForceUpdate.
/// </summary>
public class ResourceUpdater :SceneLoader {
	
	//通知缺失宏定义
    private const uint NOTIFY_UPDATING_RES_FAILED	= ErrCode.ERROR_SERVER_NOT_FOUND_RES;	//下载资源失败

    private const uint NOTIFY_ERROR_INIT_StreamAsset_RESERROR = ErrCode.ERROR_STREAMING_ASSET_NOT_CONFIGFILE; //streamAsset资源有问题 
	
	/// <summary>
	/// Set just before entering E_UpdaterFailed; Update compares it with the two NOTIFY constants
	/// to pick the error text.
	/// </summary>
	private uint mErrCode = ErrCode.ERROR_NONE;

	private static string mVerConfigPath;

    public enum State  {
        E_Init,                  //初始化
        E_InitRes,  	         //初始化客户端资源
        E_CheckLocalResInfo,	 //检查客户端资源状态
        E_GetVerConfigFile,      //下载版本配置
        E_GetNeedUpdateFileList, //获取需要更新的文件
        E_DownloadUpdateRes,     //缺少资源更新
        E_CheckDLFiles,          //检查下载文件
		E_UpdaterFinishAndStartGame,
        E_UpdaterFailed,		 //更新失败
		E_NeedForceUpdate,       //需要强制更新程序
    };
 
    /// <summary>
    /// Starts at E_Init, so the first ChangeState call from Start is never dropped by the
    /// same-state check.
    /// </summary>
    private State mUpdaterState = State.E_Init;
    public State UpdaterState{
        get{ return mUpdaterState;}
    }

    public GameObject mMainPanelObj;

    //界面UI对象
    GameObject mObjProgress = null;
    GameObject mObjLabelContent = null;
    GameObject mObjLabelProgress = null;
    GameObject mObjSliderProgress = null;
    GameObject mObjNotify = null;
    GameObject mObjNotifyError = null;
    GameObject mObjNotifyNeedUpdate = null;
    GameObject mObjNotifyNetError = null;

    //界面用的数据，进度条和两个显示内容
    UISlider mSliderProgress = null;
    UILabel  mLabelContent = null;

    /// <summary>
    /// Raw progress value, which is read through Progress so that it is clamped to 0..1.
    /// </summary>
    float mProgress = 0f;
    String mContentNotify = null;

    //存储为某项资源需要的对象
    System.IO.FileInfo[] mDirFileInfoArray;
    /// <summary>
    /// Shared work list reused by three states: streaming-asset sources in E_InitRes, local files
    /// in E_CheckLocalResInfo and temp files in E_CheckDLFiles.
    /// </summary>
    string[] mCopyFilePaths;
    /// <summary>
    /// Cursor into the current list; each state advances it one file per step and moves on once it
    /// reaches mMaxIndex.
    /// </summary>
    int mIndex = 0;
    int mNextIndex = 0;
    int mMaxIndex = 0;
    /// <summary>
    /// Finish stops further per-file work, Start marks one item as in progress, and Failed is
    /// raised by DownloadToLocal and checked by Update in E_DownloadUpdateRes.
    /// </summary>
    bool bCopyOrDLFileFinish = false;
    bool bCopyOrDLFileStart = false;
    bool bCopyOrDLFailed = false;
    int mStep = 0;

    /// <summary>
    /// Base server URL, which a saved ResourceUrl preference replaces in Start.
    /// </summary>
    string Url = "http://203.0.113.214/bsm_res/"; 

	private int mUIUpdatePoint = 0;
	private int mUIUpdateMaxPoint = 3;
    //本地资源配置
    static string mAppVersion = "1.0";

    /// <summary>
    /// Local files keyed by file name with extension, such as a.xml, holding their MD5 and size.
    /// </summary>
    private static Dictionary<string, VerInfo> s_LocalConfig = new Dictionary<string,VerInfo>();
    //服务器资源配置
    private static Dictionary<string, VerInfo> s_serverConfig = new Dictionary<string, VerInfo>();
	//需要下载资源配置
    private static List<VerInfo> s_needDLConfig = new List<VerInfo>();
	
	//需要下载资源配置
    private static List<VerInfo> s_realDLConfig = new List<VerInfo>();
	
	/// <summary>
	/// Set only when the server requests a forced update, and used by the update notice and
	/// OnOpenNewAppInBrw.
	/// </summary>
	private string mUrlNewApp;
	private string mSrvAppVersion;
	
	// Use this for initialization
	void Start () {
		
		// The scene must contain MainPanel with obj_progress and obj_notify/obj_needUpdater,
		// because calling .gameObject on a missing child throws before any null check runs.
		mMainPanelObj = GameObject.Find("MainPanel");
		
        mObjProgress = mMainPanelObj.transform.FindChild("obj_progress").gameObject;
        mObjProgress.SetActive(true);

        mObjLabelContent = mObjProgress.transform.Find("lbl_content").gameObject;
        if (mObjLabelContent)
        {
            mLabelContent = mObjLabelContent.GetComponent<UILabel>();
        }
        mObjLabelProgress = mObjProgress.transform.Find("lbl_progress").gameObject;
        if (mObjLabelProgress)
        {
            // The numeric progress label stays hidden; only the content label and the slider show
            // progress.
            mObjLabelProgress.SetActive(false);
        }
        mObjSliderProgress = mObjProgress.transform.Find("spr_fg").gameObject;
        if (mObjSliderProgress)
        {
            mSliderProgress = mObjSliderProgress.GetComponent<UISlider>();
        }
        mObjNotify = mMainPanelObj.transform.FindChild("obj_notify").gameObject;
        mObjNotify.SetActive(false);

        mObjNotifyNeedUpdate = mObjNotify.transform.Find("obj_needUpdater").gameObject;
        
        mVerConfigPath = ResourcePath.ApplicationStreamingAssetsResDir  + "version.xml";
        if (PlayerPrefs.HasKey("ResourceUrl"))
        {
            Url = PlayerPrefs.GetString("ResourceUrl");
        }
        Debug.Log("ResourceUpdater");

        // The saved version is read if present and then written back, so the AppVer key always
        // exists after Start.
        if (PlayerPrefs.HasKey("AppVer"))
        { 
            mAppVersion = PlayerPrefs.GetString("AppVer");
        }
        PlayerPrefs.SetString("AppVer", mAppVersion);

        // If either ApplicationDir or its Config folder is missing, this is treated as a first run
        // and bundled files are copied in (E_InitRes). Otherwise existing local files go straight
        // to hashing.
        if (!Directory.Exists( ResourcePath.ApplicationDir))
        {
        
			Debug.Log("ResourceUpdater:" + ResourcePath.ApplicationDir);
            DirectoryInfo d = Directory.CreateDirectory( ResourcePath.ApplicationDir);//创建资源目录
            if (d.Exists)
            {
                Debug.Log("dir has exists");
            }
			
			d = Directory.CreateDirectory(ResourcePath.ApplicationDir + "Config/");//创建资源目录
            if (d.Exists)
            {
                Debug.Log("dir has exists");
            }
			
            ChangeState(State.E_InitRes);
        }
        else if (!Directory.Exists(ResourcePath.ApplicationDir + "Config/"))
        {
            DirectoryInfo d = Directory.CreateDirectory(ResourcePath.ApplicationDir + "Config/");//创建资源目录
            if (d.Exists)
            {
                Debug.Log("dir has exists");
            }

            ChangeState(State.E_InitRes);
        }
        else
        {
			ChangeState(State.E_CheckLocalResInfo);
        }
    }

    /// <summary>
    /// Coroutine that polls WWW each frame and mirrors its progress. On success it writes the bytes
    /// to savepath+name, clears the Start flag and advances mIndex, so the next Update tick starts
    /// the next file. On error it leaves mIndex unchanged and raises the failure flag, which Update
    /// turns into E_UpdaterFailed.
    /// </summary>
    public IEnumerator DownloadToLocal(string url, string savepath, string name){
        WWW download = new WWW(url);

        while (!download.isDone)
        {
            Progress = download.progress;
            yield return null;
        }
        Progress = download.progress;

        if (download.error == null)
        { 
            System.IO.File.WriteAllBytes(savepath + name, download.bytes);
            bCopyOrDLFileStart = false;
            mIndex++;
        }
        else
        {
            Debug.Log("download");
            mErrCode = NOTIFY_UPDATING_RES_FAILED;
            bCopyOrDLFailed = true;
        }
    }

    //状态修改
    public void ChangeState(State nextState)
    {
        if (nextState == mUpdaterState)
        {
            return;
        }
        State prevState = mUpdaterState;

        switch (prevState)
        {
            case State.E_Init:
                break;
            // Leaving a copy state sets Finish and clears Start and Failed, so no copy step is
            // left pending into the next state.
            case State.E_InitRes:
                bCopyOrDLFailed = false;
                bCopyOrDLFileStart = false;
                bCopyOrDLFileFinish = true;
                break;
            case State.E_CheckLocalResInfo:
                break;
            case State.E_GetVerConfigFile:
                break;
            case State.E_GetNeedUpdateFileList:
                bCopyOrDLFailed = false;
                break;
            case State.E_DownloadUpdateRes:
                bCopyOrDLFailed = false;
                break;
            case State.E_CheckDLFiles:
                bCopyOrDLFailed = false;
                bCopyOrDLFileStart = false;
                bCopyOrDLFileFinish = true;
                break;
            default:
                break;
        }
        mUpdaterState = nextState;
        switch (mUpdaterState)
        {
            case State.E_Init:
                mContentNotify = "初始化本地资源";
                Debug.Log("ResourceUpdater: E_Init");
                break;
            case State.E_InitRes:
				mContentNotify = "初始化本地资源";
                // Directory.GetFiles throws if the folder is missing. The merged list puts config
                // XML files first, then bundles; for example, 2 XML and 3 bundles give 5 entries,
                // with XML at 0-1, bundles at 2-4 and mMaxIndex 5.
                mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationStreamingAssetsResDir, "*.unity3d");
			
                string[] ConfigFile = Directory.GetFiles(ResourcePath.ApplicationStreamingAssetsDir + "/Config/", "*.xml");
                if (ConfigFile.Length > 0)
                {
                    string[] NewFile = new string[mCopyFilePaths.Length + ConfigFile.Length];
                    ConfigFile.CopyTo(NewFile, 0);
                    if (mCopyFilePaths.Length > 0)
                    {
                        mCopyFilePaths.CopyTo( NewFile, ConfigFile.Length); 
                    }
                    mCopyFilePaths = NewFile;
                }
                else
                { 
					Debug.Log("streamingAsset目录不存配置文件初始化失败");
					mErrCode = NOTIFY_ERROR_INIT_StreamAsset_RESERROR;
					// The state becomes E_UpdaterFailed here, and the lines below still run
					// afterwards, but Update then only handles the failure branch.
					ChangeState(State.E_UpdaterFailed);
                }

                // Resetting the cursor and clearing Finish lets Update's E_InitRes branch copy one
                // file per tick.
                if (mCopyFilePaths.Length > 0)
                {
                    mIndex = 0;
                    mMaxIndex = mCopyFilePaths.Length;
                    bCopyOrDLFileStart = false;
                    bCopyOrDLFileFinish = false;
                }
                else
                {
                    Debug.Log("streamingAsset目录不存在相应平台场景文件");
				 }

                break;
            case State.E_CheckLocalResInfo://检查本地资源信息
				mContentNotify = "初始化本地资源";
                // Collects local bundles and config files; Update hashes the whole list in a
                // single tick, and s_LocalConfig is cleared so that it reflects only what is on
                // disk now.
                mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationDir, "*.unity3d");
                string[] ConfigFile2 = Directory.GetFiles(ResourcePath.ApplicationDir + "Config/", "*.xml");
                if (ConfigFile2.Length > 0)
                {
                    string[] NewFile = new string[mCopyFilePaths.Length + ConfigFile2.Length];
                    ConfigFile2.CopyTo(NewFile, 0);
                    if (mCopyFilePaths.Length > 0)
                    {
                        mCopyFilePaths.CopyTo(NewFile, ConfigFile2.Length);
                    }
                    mCopyFilePaths = NewFile;
                }
               
                if (mCopyFilePaths.Length > 0)
                {
                    mIndex = 0;
                    mMaxIndex = mCopyFilePaths.Length;
                }

                s_LocalConfig.Clear();
                break;
            case State.E_GetVerConfigFile:
				// Entry resets progress and starts the download coroutine; Update waits in this
				// state, and DownloadServerConfig decides the next state.
				mProgress = 0f;
				mContentNotify = "检测更新资源";

                // The URL is Url + android/ + Config/version.xml.
                string url = Url + ResourcePath.ApplicationPlatform + "Config/version.xml";
                StartCoroutine(DownloadServerConfig(url));
                break;
            case State.E_GetNeedUpdateFileList:
				mContentNotify = "检测更新资源";
                // The comparison runs right here at entry; on the next tick Update only checks
                // whether s_needDLConfig is empty to choose between downloading and starting the
                // game.
                s_needDLConfig.Clear();
                s_realDLConfig.Clear();
                //略过相同内容 取出不同资源文件，通过清单匹配流程
                foreach (KeyValuePair<string, VerInfo> item in s_serverConfig)
                {
                    string key = item.Key;
                    VerInfo v = item.Value;

                    // A server entry is queued if its name is absent locally or its MD5 or size
                    // differs; for example, a local a.xml with the same MD5 but size 10 against a
                    // server size of 12 is queued.
                    if (s_LocalConfig.ContainsKey(key))
                    {
                        VerInfo localVerInfo;
                        if (s_LocalConfig.TryGetValue(key, out localVerInfo))
                        {
                            if (v.Md5Code != localVerInfo.Md5Code)    //服务器文件和本地文件 MD5不同 
                            {
                                Debug.Log("md5不一致资源更新添加:" + v.name);
                                s_needDLConfig.Add(item.Value);
                            }
                            else
                            {
                                if (v.fileSize != localVerInfo.fileSize)
                                {
                                    Debug.Log("文件大小不一致的资源添加:" + v.name);
                                    s_needDLConfig.Add(item.Value);
                                }
                                else
                                {
                                    //不需要更新
                                }
                            }
                        }
                        else    //服务器存在文件，而本地文件不存在
                        {
                            Debug.Log("添加本地MD5不正确的资源:" + v.name);
                            s_needDLConfig.Add(item.Value);
                        }
                    }
                    else
                    {
                        Debug.Log("添加本地不存在的资源:" + v.name);
                        s_needDLConfig.Add(item.Value);
                    }
                }
				
				// A needed entry whose temp file already hashes to the server MD5 counts as
				// downloaded and is left out of s_realDLConfig. If every entry is like that, the
				// download state has mMaxIndex 0 and moves straight on to copying.
				foreach(VerInfo verInfo in s_needDLConfig){
					string extName = getExtByType(verInfo.type);
					
					string tempFilePath = ResourcePath.ApplicationDir+"Temp/" + verInfo.name + extName+".temp";
					
					if(File.Exists(tempFilePath))
					{
						long size = 0;
						string md5 = Util.GetMd5Hash(tempFilePath,out size);
						if(md5 == verInfo.Md5Code)
						{
							//已下载临时文件未更新
						}else{
							s_realDLConfig.Add(verInfo);
						}
						
	            	}else{
						s_realDLConfig.Add(verInfo);
					}
					
				}
                break;
            case State.E_DownloadUpdateRes:
				mContentNotify = "检测更新资源";
                // Entry points the cursor at s_realDLConfig and makes sure the Temp folder exists
                // as the download target.
                mIndex = 0;
				mMaxIndex = s_realDLConfig.Count;
                bCopyOrDLFileFinish = false;
                bCopyOrDLFileStart = false;
				
				 if (!Directory.Exists( ResourcePath.ApplicationDir + "Temp/"))
		         {
		            DirectoryInfo d = Directory.CreateDirectory( ResourcePath.ApplicationDir + "Temp/");//创建资源目录
		            if (d.Exists)
		            {
		                Debug.Log("建立下载临时目录成功:"+ResourcePath.ApplicationTempDirForWWW);
		            }
		
		        }
				
                break;
            case State.E_CheckDLFiles:
				 mContentNotify = "更新资源.";
                // Lists every *.temp file in Temp, including ones kept from earlier runs, so all
                // of them are copied one per tick.
                mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationDir + "Temp/", "*.temp");
                if (mCopyFilePaths.Length > 0)
                {
                    mIndex = 0;
                    mMaxIndex = mCopyFilePaths.Length;
                    bCopyOrDLFileStart = false;
                    bCopyOrDLFileFinish = false;
                }
                else
                {
                    Debug.Log("Temp目录不存暂存的资源文件");
                }
                break;
            // Application.LoadLevel switches to the Login scene by name, so it must be in the
            // build settings.
            case State.E_UpdaterFinishAndStartGame:
                {
                    Debug.Log("E_UpdaterFinishAndStartGame");
				    Debug.Log("Login 2");

					Application.LoadLevel("Login");
                }
                break;
			case State.E_NeedForceUpdate:
				mContentNotify = "请升级到最新版本进行游戏.";
                break;
			default:
                break;
        }
    }

    /// <summary>
    /// The getter stores the clamped value back, so for example 1.3 becomes 1 and -0.2 becomes 0.
    /// </summary>
    private float Progress
    {
        get
        {
            if (mProgress > 1f) mProgress = 1f;
            if (mProgress < 0f) mProgress = 0f;

            return mProgress;
        }
        set
        {
            mProgress = value;
        }
    }
    
    /// <summary>
    /// Pushes the progress value and content text to the UI; null or empty text clears the label.
    /// </summary>
    private void UpdateProgress()
    {
		if(mSliderProgress){
        	mSliderProgress.sliderValue = Progress;
		}
		
		
        if (mContentNotify != null && mContentNotify.Length > 0)
        {
			if(mLabelContent){
            	mLabelContent.text = mContentNotify;
			}
        }
        else
        {
			if(mLabelContent){
            	mLabelContent.text = string.Empty;
			}
        }
    }

    /// <summary>
    /// Makes sure the error or forced-update panel is filled and shown only once.
    /// </summary>
    private bool bShowNotify = false;
    private bool bOpenNewAppUrl = false;
    //Update is called once per frame
    public void Update()
    {
        // All state work is throttled to every 30th frame, so at most one file is copied per tick
        // and the UI also refreshes only then.
        if (Time.frameCount % 30 == 0)
        {
            if (mUpdaterState == State.E_InitRes)//检查资源文件
            {
                if (mIndex < mMaxIndex && !bCopyOrDLFileFinish)
                {
                    if (!bCopyOrDLFileStart)
                    {
                        string file = mCopyFilePaths[mIndex];//文件路径
                        // Config files keep their Config/... tail, so .../Config/a.xml lands at
                        // ApplicationDir + Config/a.xml. Bundles keep the tail from the last
                        // slash, slash included, so .../x.unity3d becomes ApplicationDir +
                        // /x.unity3d.
                        int iIndex = file.LastIndexOf("Config/");
                        
                        string fileName;
                        if (iIndex > 0)
                        {
                            fileName = file.Substring(iIndex, file.Length - iIndex);

                        }
                        else
                        {
                            iIndex = file.LastIndexOf("/");
                            fileName = file.Substring(iIndex, file.Length - iIndex);
                        }

                        string destFile = ResourcePath.ApplicationDir + fileName;
                        Debug.Log("destFile:" + destFile + " sourceFile: " + file);
                        if (iIndex < file.Length)
                        {
                            // Existing destination files are not overwritten, so previously
                            // updated copies survive.
                            if (!File.Exists(destFile))
                            {
                                File.Copy(file, destFile);
                            }
                            bCopyOrDLFileStart = false;

                            bCopyOrDLFileFinish = false;

                            mIndex++;

                        }
                        else
                        {
                            Debug.Log("文件名分割字符串失败");
                        }
                    }
                }
                else if (mIndex == mMaxIndex)
                {
                    ChangeState(State.E_CheckLocalResInfo);
                }
            }

            else if (mUpdaterState == State.E_CheckLocalResInfo)//检查本地资源信息
            {
                // File names always contain a dot because the lists were filtered to *.unity3d and
                // *.xml; otherwise LastIndexOf would return -1 and Substring would throw. Config
                // files come first, so on a name clash the Config copy is the one kept.
                foreach(string file in mCopyFilePaths)
                {
                    int iIndex = file.LastIndexOf("/");
                    string fileAndExt = file.Substring(iIndex + 1);
                    iIndex = fileAndExt.LastIndexOf(".");
                    string name = fileAndExt.Substring(0, iIndex);

                    VerInfo verInfo;
                    verInfo = new VerInfo();

                    verInfo.name = fileAndExt;
                    long fileSize = 0;
                    verInfo.Md5Code = Util.GetMd5Hash(file, out fileSize);
                    verInfo.fileSize = fileSize;
                    verInfo.ver = "1.0";
                    verInfo.path = file;
                    verInfo.type = getTypeByExt(fileAndExt.Substring(iIndex));

                    if (s_LocalConfig.ContainsKey(verInfo.name))
                    {
                    }
                    else
                    { 
                        s_LocalConfig.Add(verInfo.name, verInfo);
                    }
                }

                ChangeState(State.E_GetVerConfigFile);

            }
            else if (mUpdaterState == State.E_GetVerConfigFile)//等待下载服务器信息
            {
            }
            else if (mUpdaterState == State.E_GetNeedUpdateFileList)//获取服务器信息 生成下载清单
            {
                if (s_needDLConfig.Count > 0)
                {
                    ChangeState(State.E_DownloadUpdateRes);
                }
                else
                {
                    ChangeState(State.E_UpdaterFinishAndStartGame);
                }
            }
            else if (mUpdaterState == State.E_DownloadUpdateRes)//更新清单文件
            {
                // Only one download is in progress at a time. When Start is clear, the mIndex-th
                // element of s_realDLConfig is downloaded and Start is set, and the coroutine
                // clears it again after writing the file.
                if (mIndex < mMaxIndex && !bCopyOrDLFileFinish)
                {
					mContentNotify = "下载更新文件(" + (mIndex + 1) + "/" + mMaxIndex + ").";
					
                    //开始下载文件
                    if (!bCopyOrDLFileStart)
                    {
                        int j = 0;
                        foreach (VerInfo file in s_realDLConfig)
                        {
                            if (j == mIndex)
                            {
								
								//先删除可能存在的文档
								string tempFilePath = ResourcePath.ApplicationDir +"Temp/" + file.name +".temp";
								if(File.Exists(tempFilePath))
								{
									File.Delete(tempFilePath);
								}
								
								
                                string url;
                                // The source folder depends on the extension: XML comes from Url +
                                // Config/, bundles from Url + android/ and anything else from Url
                                // + Bin/.
                                if (file.name.EndsWith(".xml"))
                                {
                                    url = Url + "Config/" + file.name;
                                }
                                else if (file.name.EndsWith(".unity3d"))
                                {
                                    url = Url + ResourcePath.ApplicationPlatform + file.name;
                                }
                                else
                                {
                                    url = Url + "Bin/" + file.name;
                                }
								
								Debug.Log("开始下载更新文件:"+url);
								Debug.Log("保存到资源到:"+file.name+".temp 到:"+ResourcePath.ApplicationDir +"Temp/目录");
                                StartCoroutine(DownloadToLocal(url, ResourcePath.ApplicationDir +"Temp/", file.name+".temp"  ));
                            }
                            j++;
                        }
                        bCopyOrDLFileStart = true;
                    }

                    if (mIndex == mMaxIndex)
                    {
						mContentNotify = "下载更新文件(" + (mIndex + 1) + "/" + mMaxIndex + ").";
						
                        bCopyOrDLFileFinish = true;
                    }
                }
                else if (mIndex == mMaxIndex)
                {
					mContentNotify = "下载更新文件(" + (mIndex + 1) + "/" + mMaxIndex + ").";
					
                    ChangeState(State.E_CheckDLFiles);
                }

                // The failure flag is checked after the download step on every tick and is cleared
                // once the state switches.
                if (bCopyOrDLFailed)
                {
                    ChangeState(State.E_UpdaterFailed);
                    bCopyOrDLFailed = false;
                }
            }
            else if (mUpdaterState == State.E_CheckDLFiles)//拷贝下载文件到游戏执行数据运行目录
            {
				 mContentNotify = "更新资源.";
                if (mIndex < mMaxIndex && !bCopyOrDLFileFinish)
                {
                    if (!bCopyOrDLFileStart)
                    {
                        string file = mCopyFilePaths[mIndex];
                        int iIndex = file.LastIndexOf("/");
                        if (iIndex < file.Length)
                        {
                            // Strips the directory and the .temp suffix, so Temp/a.xml.temp
                            // becomes a.xml and goes to Config/, x.unity3d goes to the root and
                            // other names go into a bin folder created on demand.
                            string fileName = file.Substring(iIndex + 1);
                            iIndex = fileName.LastIndexOf(".");
                            fileName = fileName.Substring(0, iIndex);
                        
                            string destFile = ResourcePath.ApplicationDir;
                            if (fileName.EndsWith(".xml"))
                            {
                                destFile = destFile +"Config/" + fileName;
                            }
                            else if (fileName.EndsWith(".unity3d"))
                            {
                                destFile = destFile  + fileName;
                            }
                            else
                            {
								//Bin目录
								string binDir=destFile+"/bin/";
								if(!Directory.Exists(binDir))
								{
									DirectoryInfo d = Directory.CreateDirectory(binDir);//创建资源目录
		            				if (d.Exists)
		            				{
		                				Debug.Log("bin 目录建立成功");
		            				}
								
								}
								destFile = destFile  + "bin/" + fileName;
                            }
                            Debug.Log("copy " +  file + " to " + destFile);
                            
                            // The old destination is deleted first because File.Copy without the
                            // overwrite flag throws if the target exists.
                            if(File.Exists(destFile)){
								File.Delete(destFile);
							}
							
							File.Copy(file, destFile);
                            
                            
                            bCopyOrDLFileStart = false;

                            bCopyOrDLFileFinish = false;

                            mIndex++;
                        }
                        else
                        {
                            Debug.Log("文件名分割字符串失败");
                        }
                    }
                }
                else if (mIndex == mMaxIndex)
                {
                       Debug.Log("CopyFinish");
						//删除Temp目录下的内容,只删除temp文件
						mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationDir + "Temp/", "*.*");
						foreach ( string file in mCopyFilePaths )
						{
							if(File.Exists(file))
							{
								File.Delete(file);
							}
						}
							
						if(Directory.Exists(ResourcePath.ApplicationDir+"Temp/")){
							Directory.Delete(ResourcePath.ApplicationDir+"Temp/");
						}
						
                        ChangeState(State.E_UpdaterFinishAndStartGame); 
                }

            }
            else if (mUpdaterState == State.E_UpdaterFailed)
            {
                // The error text comes from mErrCode; any other code leaves the label text as it
                // is set in the scene.
                if (!bShowNotify)
                {
                    GameObject objNotifyErr = mObjNotify.transform.FindChild("obj_notifyErr").gameObject;
                    if (objNotifyErr)
                    {
                        GameObject objErrMsg = objNotifyErr.transform.FindChild("lbl_msg").gameObject;
                        if (!objErrMsg)
                        { bShowNotify = false; return; }
                        if (mErrCode == NOTIFY_UPDATING_RES_FAILED)
                        {
                            objErrMsg.GetComponent<UILabel>().text = "下载资源出错,请重新再试!!!";
                        }
                        else if (mErrCode == NOTIFY_ERROR_INIT_StreamAsset_RESERROR)
                        {
                            objErrMsg.GetComponent<UILabel>().text = "初始化资源出错!!!";
                        }
                        objNotifyErr.SetActive(true);
                    }
                    mObjNotify.SetActive(true);

                    bShowNotify = true;
                }

            }
			else if(mUpdaterState == State.E_NeedForceUpdate)
			{
				if(!bShowNotify){
					GameObject objNotifyNeedUpdate = mObjNotify.transform.FindChild("obj_needUpdater").gameObject;
					if(objNotifyNeedUpdate)
					{
						GameObject objLblMsg=objNotifyNeedUpdate.transform.FindChild("lbl_msg").gameObject;
							if(objLblMsg)
							{
								// The label's existing text serves as a String.Format template,
								// with the server app version filled into {0}. This must run only
								// once, which bShowNotify ensures.
								string text = objLblMsg.GetComponent<UILabel>().text;
								objLblMsg.GetComponent<UILabel>().text = String.Format(text ,mSrvAppVersion);
							}
							
							GameObject objBtnReSend = objNotifyNeedUpdate.transform.FindChild("btn_reSend").gameObject;
							if(objBtnReSend)
							{
								// Wires the button through UIButtonMessage to call
								// OnOpenNewAppInBrw on this object.
								objBtnReSend.GetComponent<UIButtonMessage>().target = this.gameObject;
								objBtnReSend.GetComponent<UIButtonMessage>().functionName = "OnOpenNewAppInBrw";
							}
							
					}
					mObjNotify.SetActive(true);
	
					objNotifyNeedUpdate.SetActive(true);
					
					bShowNotify = true;
				}
			}
            UpdateProgress();
        }

    }

    private void OnOpenNewAppInBrw()
    {
		Application.OpenURL(mUrlNewApp);
		
        bOpenNewAppUrl = true;
		
		
    }

    /// <summary>
    /// Fetches and parses the server version.xml. A missing appVer, appUrl or forceUpdate attribute
    /// or a non-numeric value throws inside the try and leads to E_UpdaterFailed, as does an empty
    /// body or a download error. ResElement children fill s_serverConfig, and an empty list goes
    /// straight to the game.
    /// </summary>
    private IEnumerator DownloadServerConfig(string url)
    {
        Debug.Log("dlconfig:" + url);
        WWW download = new WWW(url);

        while (!download.isDone)
        {
            Progress = download.progress;
            yield return null;
        }
        Progress = download.progress;

        if (download.error == null)
        {
            String content = download.text;
            if (content.Length > 0)
            {
              try
              {

                Debug.Log(content);

                XDocument doc = XDocument.Parse(content);
                XElement root = doc.Root;

				//接受服务器数据
                //判断是否是强制更新
            
                Debug.Log("appVer " + root.Attribute("appVer").Value);
                String appUrl = root.Attribute("appUrl").Value;
                Debug.Log("appUrl " + appUrl);


                if (Convert.ToUInt16(root.Attribute("forceUpdate").Value) == 1 &&  (appUrl.StartsWith("http://") || appUrl.StartsWith("https://")))
                {
					
					mSrvAppVersion = root.Attribute("appVer").Value;
					mUrlNewApp = appUrl;
					ChangeState(State.E_NeedForceUpdate);
                    bOpenNewAppUrl = false;
                }
                else
                {
					//解析资源版本信息
					s_serverConfig.Clear();
		
		            foreach (XElement e in root.Elements())
		            {
						
		                if (e.Name == "ResElement")
		                {
							VerInfo info=new VerInfo();

							info.name = e.Attribute("Name").Value;
							info.type = Convert.ToUInt16( e.Attribute("Type").Value);
							info.fileSize = Convert.ToInt64(e.Attribute("FileSize").Value);
							info.path = e.Attribute("Path").Value;
							info.Md5Code = e.Attribute("Md5Code").Value;
							info.ver = e.Attribute("Ver").Value;
							
                            if (s_serverConfig.ContainsKey(info.name))
                            {
                            }
                            else if (info.name.IndexOfAny(new char[] { '/', '\\', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) >= 0)
                            {
                                Debug.Log("忽略无效的资源名:" + info.name);
                            }
                            else
                            {
                                s_serverConfig.Add(info.name,info);
                            }
                            
                        }
                    }
					
					if(s_serverConfig.Count>0)
					{
						ChangeState(State.E_GetNeedUpdateFileList);
                    }else{
						ChangeState(State.E_UpdaterFinishAndStartGame);
					}
                }
              }
              catch (Exception)	//版本配置不完整
              {
                mErrCode = NOTIFY_UPDATING_RES_FAILED;
                ChangeState(State.E_UpdaterFailed);
              }
            }
            else
            {
                Debug.Log("download Error:\n" + download.error);
                mErrCode = NOTIFY_UPDATING_RES_FAILED;
                ChangeState(State.E_UpdaterFailed);
            }
        }
        else
        {
            mErrCode = NOTIFY_UPDATING_RES_FAILED;
            ChangeState(State.E_UpdaterFailed);
        }
    }
	/// <summary>
	/// Matching is case-insensitive, so .XML maps to RT_XML; any other extension gives 1000.
	/// </summary>
	private ushort getTypeByExt(string strExt){
		
		string str = strExt.ToLower();
		
		if(str == ".unity3d")
		{
			return (ushort)ResType.RT_Unity3d;	
		}
		else if(str == ".xml")
		{
			return (ushort)ResType.RT_XML;
		}else{
			return 1000;
		}
	}
	
	/// <summary>
	/// Inverse of getTypeByExt; every other type, including 1000, maps to .bin.
	/// </summary>
	private string getExtByType(ushort type){
		
		switch(type){
		case (ushort)ResType.RT_XML:{
				return ".xml";
			}
		case (ushort)ResType.RT_Unity3d:{
				return ".unity3d";
			}
		
		default:{
			return ".bin";
		}
		}
	}
	
	
	/// <summary>
	/// Writes the string as UTF-8 without a BOM, replacing the file. Any failure is rethrown as a
	/// generic Exception that carries the path and discards the original error.
	/// </summary>
	void FormatTransform(string stream_, string filePath)
    {
        StreamWriter streamWriter = null;
        try
        {
            System.Text.UTF8Encoding UTF8NoBOM = new System.Text.UTF8Encoding(false);
            using (streamWriter = new StreamWriter(filePath, false, UTF8NoBOM))
            {
                streamWriter.Write(stream_);
            }
            return;
        }
        catch
        {
            throw new Exception("存储路径错误,请检查路径" + filePath + "是否纯在！");
        }
        finally
        {
            if (streamWriter != null)
            {
                streamWriter.Close();
            }
        }
    }

}
