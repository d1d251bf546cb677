/*
 * An image row that fetches GameData.tujian_icon as a PNG through a child UHttp. It uses the local
 * cache when the file is there and otherwise downloads from ServerHost plus image_Path. On success
 * the texture is shown on Images in sorting layer "wintop"; on error nothing changes.
 */
using UnityEngine;
using System.Collections;

public class winImageload : MonoBehaviour {
	[HideInInspector]
    public Popup Popup_Root;
    public UHttp UHttp_link;
	private UHttp Http;
    public GameObject Images;
    [HideInInspector]
    public int height=80;
	public void init(Hashtable para)
	{
		Http = Instantiate(UHttp_link) as UHttp;
		Http.transform.parent=transform;
		Http.addEventListener(UHttp.EVENT_HTTP_LOCDCOMPLTE,loadCompletedHandle);
		Http.addEventListener(UHttp.EVENT_HTTP_ERROR,loadErrorHandle);
		Http.Read(GameData.tujian_icon+".png",UHttp.image,true,false,GameData.ServerHost+GameData.image_Path);
	}
	public void loadCompletedHandle()
	{
		Images.GetComponent<Renderer>().sortingLayerName = "wintop";
		Images.GetComponent<Renderer>().sortingOrder = 1;
		Images.GetComponent<Renderer>().material.mainTexture =Http.GetTexture();
	}
	public void loadErrorHandle()
	{
	}
	public void Dispose()
	{
		Http.Dispose();
		Http=null;
		Popup_Root=null;
		Destroy(this.gameObject);
	}

}
