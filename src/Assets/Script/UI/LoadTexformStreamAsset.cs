/*
 * Loads PNG files from a subfolder of StreamingAssets and sets each one as the sprite of a listed
 * transform's Image, pairing AllTransform[i] with TexName[i]. SetTex starts one coroutine per
 * pair. It runs on Awake, in edit mode as well, and from the component's context menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LoadTexformStreamAsset : MonoBehaviour {

    
    /// <summary>
    /// Holds the last texture loaded by any of the coroutines. It is shared by all of them and
    /// reused when the next target object's name equals its name.
    /// </summary>
    Texture2D tex; //需要转换的图片

    public List<Transform> AllTransform = new List<Transform>();
    public List<string> TexName = new List<string>();

    public string folderpath = string.Empty;

    // Use this for initialization
    void Awake () {
        SetTex();
    }

    private void Start()
    {
     
    }

 
   IEnumerator LoadTexture(string path, Transform image)
    {
        if(tex!=null && image.name==tex.name)
        {
            image.GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        else
        { 
        string loadpath = "file://" + Application.streamingAssetsPath + "/"+ folderpath + "/" + path + ".png";
        //等待并开始请求
        WWW www = new WWW(loadpath);
        yield return www;
        tex = www.texture;
        image.GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }

     
    }


    [ContextMenu("SetTex")]

    public void SetTex()
    {
        
        // TexName needs at least as many entries as AllTransform, or indexing it throws.
        for(int i=0;i< AllTransform.Count; i++)
        {
            StartCoroutine(LoadTexture(TexName[i], AllTransform[i]));
        }
    }
}
