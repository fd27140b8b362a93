using System;
using System.Collections;
using System.Collections.Generic;
using Prinovio;
using UnityEngine;
using UnityEngine.UI;

public class FriendView : TableViewCell
{
    public override string reuseIdentifier
    {
        // Every friend cell shares this identifier, so all of them are reused from one pool.
        get { return "f"; }
    }

    public Image icon;
    public Text nameText;

    public Action press;

    Coroutine loading;
    Sprite loaded;

    public void Invite()
    {
        if (press != null)
        {
            press();
        }
    }

    IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        Texture2D texture = www.texture;
        www.Dispose();
        // The previous photo's sprite and texture are released when the next one lands.
        if (loaded != null)
        {
            Destroy(loaded.texture);
            Destroy(loaded);
        }
        loaded = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        icon.sprite = loaded;
        loading = null;
    }

    string imgUrl;

    void LoadWrap()
    {
        loading = StartCoroutine(LoadImage(imgUrl));
    }

    public void Fill(FriendInfo friend)
    {
        // Clears the recycled cell's old photo and stops its pending load so it cannot land on the
        // new friend.
        icon.sprite = null;
        if (loading != null)
        {
            StopCoroutine(loading);
        }
	    try {
			imgUrl = friend.photoId;
	        // Starting the load a moment later lets the table view set up the cell first.
	        Invoke("LoadWrap", 0.001f);//похитрить и заставить галерею инициализировать ячейку до загрузки текстуры (утечка памяти в один вызов л)
	    } catch {
	    }

        nameText.text = friend.name;
    }
}
