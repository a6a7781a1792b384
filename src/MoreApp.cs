/*
 * Builds the more-apps list from every sprite under a Resources path, with one ListItem per
 * sprite, then slides the panel into view. Each sprite name carries the app name and package name,
 * separated by a comma. Start loads the sprites and then calls initList. The show and close
 * methods tween the panel between two positions over half a second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#pragma warning disable CS0618 // Type or member is obsolete

public class MoreApp : MonoBehaviour {

    public string loadpath;
    public GameObject itemPrefab;
    public UIGrid listview;

    Sprite[] sprites;
    List<ListItem> items = new List<ListItem>();

    char[] splitchar = new char[]{','};
    
    void Start () {
        sprites = Resources.LoadAll<Sprite>(loadpath);
         initList();
	}

    void initList()
    {
        for(int i=0;i<sprites.Length;i++)
        {
            Sprite sp = sprites[i];
            GameObject itemObject = NGUITools.AddChild(listview.gameObject, itemPrefab);

            string name = sp.name;
            // A name such as "Game,com.example.game" splits into "Game" and "com.example.game".
            // Each name needs a comma, or contents[1] is out of range.
            string []contents = name.Split(splitchar);

            string appname = contents[0];
            string packagename = contents[1];

            ListItem item = itemObject.GetComponent<ListItem>();
            item.iconSprite = sp;
            item.appname = appname;
            item.packagename = packagename;
            
            items.Add(item);
        }
        // Lays out the grid once, after every child has been added.
        listview.Reposition();
        showMoreAppPanel();
    }

    Vector3 showPos = new Vector3(0,0);
    /// <summary>
    /// Moves the panel 1000 units down to hide it, while showPos puts it back at the origin.
    /// </summary>
    Vector3 closePos = new Vector3(0,-1000);
    public  void showMoreAppPanel()
    {
        TweenPosition.Begin(gameObject,0.5f,showPos);
    }
    
    public void closeMoreAppPanel()
    {
        TweenPosition.Begin(gameObject,0.5f,closePos);
    }	
}
