/*
 * Downloads an image from a URL in a coroutine and puts it on a UITexture. Instance stays null
 * until CreateSingleton makes one that is kept across scene loads, so a download started on it
 * goes on after a scene change.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 异步下载网络图片，设到 UITexture 上。
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload m_pIns = null;
    public static AsyncImageDownload Instance
    {
        get
        {
            return m_pIns;
        }
    }

    /// <summary>
    /// 没有时建一个跨场景的下载物体
    /// </summary>
    public static void CreateSingleton()
    {
        // Calling again once an instance exists does nothing.
        if (m_pIns == null)
        {
            GameObject go = new GameObject("AsyncImageDownload");
            DontDestroyOnLoad(go);
            m_pIns = go.AddComponent<AsyncImageDownload>();
        }
    }

    public void SetAsyncImage(string _url, UITexture _texture)
    {
        StartCoroutine(DownloadImage(_url, _texture));
    }

    private IEnumerator DownloadImage(string _url, UITexture _texture)
    {
        WWW www = new WWW(_url);
        // The request is polled once per frame until it finishes.
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error != null)
        {
            Debug.LogError("AsyncImageDownload: " + _url + " " + www.error);
        }
        else if (_texture != null)
        {
            // The target may have been destroyed while the download waited; a null target just
            // drops the image.
            _texture.mainTexture = www.texture;
        }
    }
}
