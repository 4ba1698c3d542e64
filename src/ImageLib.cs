/*
 * Loads sprites from Resources under one of four folder prefixes and caches each result by its
 * full path, so any later request for the same path is only a dictionary lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageLib : MonoSingleton<ImageLib>
{
    private Dictionary<string, Sprite> spritesDictionary = new Dictionary<string, Sprite>();     // 图片字典
    private const string postImgPath = "MapImg/Post/";
    private const string bgImgPath = "MapImg/BG/";
    private const string playerImgPath = "PlayerFrame/";
    private const string UIImgPath = "UISprite/";

    // Use this for initialization
    void Start()
    {
    }
    public Sprite GetPlayerImg(string imgName)
    {
        return getImg(playerImgPath + imgName);
    }

    public Sprite GetUIImg(string imgName)
    {
        return getImg(UIImgPath + imgName);
    }

    public Sprite GetPostImg(string imgName)
    {
        return getImg(postImgPath + imgName);
    }

    public Sprite GetBGImg(string imgName)
    {
        return getImg(bgImgPath + imgName);
    }

    private Sprite getImg(string path)
    {
        // A failed load is cached as null too, so a missing path is never loaded again but logs an
        // error and returns null on every request.
        if (!spritesDictionary.ContainsKey(path))
        {
            Sprite img = Resources.Load(path, typeof(Sprite)) as Sprite;
            spritesDictionary.Add(path, img);
        }
        if (spritesDictionary[path] == null)
        {
            Debug.LogError("图片 " + path + " 不存在");
        }
        return spritesDictionary[path];
    }
}
