/*
 * Base class for scenes that end by photographing the result. Start shows the completeCon on
 * `next` after five seconds, subscribes to its pull-ring event and calls the subclass's ShowHint.
 * When the pull ends, TakePhoto renders shareCamera into a screen-sized RenderTexture and crops
 * the area between the LeftBottom and RightTop objects. It then passes the texture to the
 * subclass's NextScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using brameTia;

public class GameBase : MonoBehaviour
{
    public Camera shareCamera;

    public Transform next;
    public Transform hintHand;


    protected void Start()
    {
        ScheduleManager.Schedule(() =>
        {
            if (next != null)
            {
                next.GetComponent<completeCon>().ShowComplete();
            }
        }, 5.0f);

        // This needs `next` to carry a completeCon component.
        next.GetComponent<completeCon>().OnPullRingEnd += OnPullRingEnd;

        ShowHint();
    }

    void Update()
    {

    }



    protected  void OnPullRingEnd()
    {
        StartCoroutine(TakePhoto());
    }

    private IEnumerator TakePhoto()
    {
        // Waits for the end of the frame so rendering is complete before pixels are read.
        yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        // ReadPixels in Capture reads from RenderTexture.active, which is rt at that point.
        RenderTexture.active = rt;
        shareCamera.targetTexture = rt;
        shareCamera.Render();
        Texture2D texture = Capture();

        RenderTexture.active = null;
        shareCamera.targetTexture = null;
        RenderTexture.active = null;
        //自己的游戏逻辑
        NextScene(texture);
    }

    private Texture2D Capture()
    {
        // The corner objects are found by name across the scene, and the first match is used.
        GameObject left = GameObject.Find("LeftBottom");
        GameObject right = GameObject.Find("RightTop");
        UnityEngine.Vector3 leftScreenPos = Camera.main.WorldToScreenPoint(left.transform.position);
        // Clamps the crop to the screen. For example, a left corner at x = -20 starts at 0, and a
        // right corner past the edge gives a width of Screen.width minus left.
        leftScreenPos.x = leftScreenPos.x < 0 ? 0 : leftScreenPos.x;
        leftScreenPos.y = leftScreenPos.y < 0 ? 0 : leftScreenPos.y;
        UnityEngine.Vector3 rightScreenPos = Camera.main.WorldToScreenPoint(right.transform.position);
        float width = rightScreenPos.x > Screen.width ? Screen.width - leftScreenPos.x : rightScreenPos.x - leftScreenPos.x;
        float height = rightScreenPos.y > Screen.height ? Screen.height - leftScreenPos.y : rightScreenPos.y - leftScreenPos.y;
        Debug.Log("Ori: " + leftScreenPos.x + ", " + leftScreenPos.y + "width: " + width + " height: " + height);
        Debug.Log("Screen size: width " + Screen.width + " hegiht " + Screen.height);
        // The texture is the size of the clamped crop, and ReadPixels copies that rect to its
        // origin.
        Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false); //创建一个RECT大小的Texture2D
        Rect rect = new Rect(leftScreenPos.x,leftScreenPos.y,width,height);
        tex.ReadPixels(rect, 0, 0, false);//读取RECT范围内的像素
        tex.Apply();//应用像素修改
        return tex;
    }

    protected virtual void NextScene(Texture2D texture) { }
    protected virtual void ShowHint() { }

    protected void HideHint()
    {
        hintHand.DOKill();
        hintHand.gameObject.SetActive(false);
    }
}
