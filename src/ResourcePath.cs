using UnityEngine;
using System;
public class ResourcePath {
    /// <summary>
    /// Lazily filled cache that is set only on Android; on other platforms it stays null, so
    /// SystemPath returns null there.
    /// </summary>
    private static string m_SystemPath = null;
    public static string SystemPath{
        get{
            // Caching happens on the first Android read, and later reads return the stored
            // persistentDataPath without logging again.
            if(string.IsNullOrEmpty(m_SystemPath) && Application.platform == RuntimePlatform.Android)
            {
                m_SystemPath = Application.persistentDataPath;
                Debug.Log(" System Storage Directory :" + m_SystemPath );
            }
           return m_SystemPath;
        }
    }

        /// <summary>
    /// 获取应用程序系统目录
    /// </summary>
    /// <returns></returns>
    public static string GetSystemStorageDir()
    {
        // Calls the static Java method Environment.getExternalStorageDirectory through JNI and
        // converts the returned File to a path string with toString, which needs an Android JVM
        // behind AndroidJavaClass.
        using (AndroidJavaClass jc = new AndroidJavaClass("android.os.Environment"))
        {
            AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
            string SDPath = jo.Call<string>("toString");
            return SDPath;
        }
    }
	public static string ApplicationDirForWWW{
        get{
            if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return Application.persistentDataPath + "/";
            }
            else if(Application.platform == RuntimePlatform.Android)
            {
                return  "file://" + SystemPath + "/draledex/bsm/";
            }
            else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                string path = "file://" + Application.persistentDataPath + "/";

                return path;
            }
            else
            {
                return "file://" + Application.dataPath + "/" + "../bsm/";    
            }
        }
	}
	
    public static string ApplicationTempDirForWWW{
        get{
            return ApplicationDirForWWW + "Temp/";
        }
    }
	
	/// <summary>
	/// Fixed platform folder returned whatever the running platform is; the updater joins it into
	/// the server URLs for version.xml and .unity3d bundles.
	/// </summary>
	public static string ApplicationPlatform {
		get{
			return "android/";
		}
	
	}
	/// <summary>
	/// Root for System.IO work such as creating folders, copying and hashing; its branches must
	/// stay in step with ApplicationDirForWWW so both name the same folder.
	/// </summary>
	public static string ApplicationDir{
        get{
            if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return Application.persistentDataPath + "/";
            }
            else if(Application.platform == RuntimePlatform.Android)
            {
                return  SystemPath + "/draledex/bsm/";
            }            
            else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath + "/";
            }
            else
            {
                // For example, a dataPath of C:/Game/Game_Data gives C:/Game/Game_Data/../bsm/, a
                // bsm folder beside the data folder.
                return Application.dataPath + "/" + "../bsm/";    
            }
            

        }
	}

    public static string ApplicationResourceConfigDir {
        get {
            return ApplicationDir + "Config/";
        }
    
    }

    public static string ApplicationResourceSceneDir {
        get {          
            return ApplicationDir + "Res/Scene/";
        }
    }

	 public static string ApplicationStreamingAssetsDir{
        get{
            return Application.streamingAssetsPath;
        }
    }
	 /// <summary>
	 /// Streaming-assets subfolder, fixed to android/, that holds the bundled *.unity3d files
	 /// copied on first run and the version.xml path recorded at start.
	 /// </summary>
	 public static string ApplicationStreamingAssetsResDir{
        get{
            return Application.streamingAssetsPath + "/" + "android/";
        }
    }
}
