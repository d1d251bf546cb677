/*
 * Loads an image or a text file from Unity Resources, a local cache folder or a web address, and
 * reports the result by dispatching EVENT_HTTP_LOCDCOMPLTE or EVENT_HTTP_ERROR. Read chooses the
 * source. Loads run in coroutines, so their events fire on a later frame; the Resources path is
 * the exception and dispatches before Read returns. Web downloads are written to the cache under
 * the last path segment of their name, which is the name the cached check looks for next time. A
 * loaded image is kept in texture and is read with GetTexture after the complete event.
 */
using UnityEngine;
using System.Collections;

public class UHttp : EventDispatcher
{
	private Texture texture;
	public static string EVENT_HTTP_LOCDCOMPLTE="http_locd_comleted";
	public static string EVENT_HTTP_ERROR="http_locd_error";
	public static string ConfigFilePath="GameConfig/jigsaw/";
	public static string ImagesFilePath="GameImages/jigsaw/";
		
	public static int image=1;
	public static int json=2;
	
	/// <summary>
	/// isResources takes priority and ignores Type. Otherwise check serves only images and no check
	/// serves only json, so any other combination starts nothing and sends no event.
	/// </summary>
	public void Read(string FileName,int Type,bool check,bool isResources,string Path)
	{
		if(isResources){
			ReadResourcesImage(FileName);
		}else if(check)
		{
			if(Type==image)
			{
				// Example: FileName "icons/cat.png" is looked up in the cache as "cat.png".
				if(CheckLocalImage(GetFileName(FileName,2))) StartCoroutine(ReadLocalImage(GetFileName(FileName,2)));
				else StartCoroutine(ReadWebImage(Path, FileName));
			}
		}else
		{
			if(Type==json){
				if(Path!=null)	StartCoroutine(GetWebTxt(Path, FileName));
				else	StartCoroutine(GetLocalTxt(FileName));
			}
		}
	}
	private bool CheckLocalImage(string fileName)
	{	
		string filePath=GetLocalDataPath();
		// A missing cache folder is created and counts as having no cached file.
		if(!System.IO.Directory.Exists(filePath)) {
            System.IO.Directory.CreateDirectory(filePath);
            return false;
		}else
		{
			filePath+=fileName;
		    if(System.IO.File.Exists(filePath)) return true;
		    else return false;
		}
	}
	private IEnumerator ReadWebImage(string Path,string FileName)
	{
		string Url=string.Empty;
		// With Path null, a name that does not contain "http" is resolved against ServerHost and
		// ImagesFilePath; a name that contains it is used as the full address.
		if(Path!=null) Url=Path+FileName;
		else if(FileName.IndexOf("http")==-1) Url=GameData.ServerHost+ImagesFilePath+FileName;
		else Url=FileName;
		WWW www = new WWW(Url);
		yield return www;
		byte[] pngData=www.texture.EncodeToPNG();
		if(www.error == null&&www.progress>=1f)
		{
			// The cache file is named by the last path segment of FileName, so a full URL passed as
			// the name is cached as its file name.
			SaveImageToLocal(GetFileName(FileName,2),pngData);
			texture =www.texture; 
			dispatch(EVENT_HTTP_LOCDCOMPLTE);
		}else{
			dispatch(EVENT_HTTP_ERROR);
		}
	}
	public void SaveImageToLocal(string fileName,byte[] pngData)
	{
		string filePath=GetLocalDataPath();
		if(!System.IO.Directory.Exists(filePath)) {
        	System.IO.Directory.CreateDirectory(filePath);
		}
		filePath+=fileName;
		System.IO.File.WriteAllBytes(filePath,pngData);
	}
	private IEnumerator ReadLocalImage(string fileName)
	{
		string filePath=GetLocalDataPath();
		if(!System.IO.Directory.Exists(filePath)) {
        	System.IO.Directory.CreateDirectory(filePath);
		}
		filePath+=fileName;
		WWW www = new WWW("file://"+filePath);
		yield return www;
		if(www.error==null&&www.progress>=1f)
		{
			texture =www.texture; 
			dispatch(EVENT_HTTP_LOCDCOMPLTE);
		}else{
			dispatch(EVENT_HTTP_ERROR);
		}
	}
	private IEnumerator GetLocalTxt(string fileName)
	{
		string filePath=GetLocalDataPath();
		if(!System.IO.Directory.Exists(filePath)) 
		{
        	System.IO.Directory.CreateDirectory(filePath);
		}
		filePath+=fileName;
		WWW www = new WWW("file://"+filePath);
		yield return www;
		if(www.error==null&&www.progress>=1f)
		{
			TxtEvent tdata=new TxtEvent(www.text);
			dispatch(EVENT_HTTP_LOCDCOMPLTE,tdata);
		}else{
			dispatch(EVENT_HTTP_ERROR);
		}
	}
	private IEnumerator GetWebTxt(string Path,string FileName)
	{
		string Url=string.Empty;
		if(Path!=null) Url=Path+FileName;
		else if(FileName.IndexOf("http")==-1) Url=GameData.ServerHost+ConfigFilePath+FileName;
		else Url=FileName;
		WWW www = new WWW(Url);
		yield return www;
		if(www.error==null&&www.progress>=1f)
		{
			// Text is cached under the last segment of the full Url, and the complete event
			// carries an empty TxtEvent instead of the downloaded text.
			SaveTxtToLocal(GetFileName(Url,2),www.text);
			TxtEvent tdata=new TxtEvent(string.Empty);
			dispatch(EVENT_HTTP_LOCDCOMPLTE,tdata);
		}else{
			dispatch(EVENT_HTTP_ERROR);
		}

	}
	public void SaveTxtToLocal(string fileName,string txt)
	{
		string filePath=GetLocalDataPath();
        if(!System.IO.Directory.Exists(filePath)) 
		{
        	System.IO.Directory.CreateDirectory(filePath);
		}
		filePath=filePath+fileName;
        System.IO.StreamWriter sw;
        System.IO.FileInfo t = new System.IO.FileInfo(filePath);
        // An existing file is deleted first so the new text replaces it; WriteLine adds a line
        // break after the text.
        if(t.Exists){ t.Delete(); }
        sw = t.CreateText();
		sw.WriteLine(txt);
		sw.Close();
		sw.Dispose();
	}
	public void ReadResourcesImage(string Url)
	{
		// Resources.Load takes a path without the extension, so "icons/cat.png" is loaded as
		// "icons/cat".
		texture= Resources.Load(GetFileName(Url,1)) as Texture;
		if(texture!=null) dispatch(EVENT_HTTP_LOCDCOMPLTE);
		else dispatch(EVENT_HTTP_ERROR);
	}
	public Texture GetTexture()
	{
		return texture;
	}
	//名字处理函数
	public static string GetFileName(string Name,int Type)
	{
		// Type 1 drops everything from the last dot onward; Type 2 keeps what follows the last
		// slash; any other Type returns null.
		if(Type==1)
		{
			if(Name.Contains(".")) return Name.Substring(0,Name.LastIndexOf("."));
			else return Name;
		}else if(Type==2)
		{
			if(Name.Contains("/")) return Name.Substring(Name.LastIndexOf("/")+1);
			else return Name;
		}
		return null;
	}
	//获取本机路径
	public static string GetLocalDataPath()
	{
		// In the editor the cache goes into the project's Assets/Resources folder; everywhere else
		// it goes under persistentDataPath.
		if(Application.platform == RuntimePlatform.WindowsEditor||Application.platform == RuntimePlatform.OSXEditor)
		{
			return Application.dataPath+"/Resources/";
		}
		return Application.persistentDataPath+"/Resources/";
	}
	public void Dispose()
	{
		texture =null;
		Destroy(gameObject);
	}
}
