/*
 * Shows one app entry with its icon and name and, when its install button is clicked, opens the
 * Android store page for that app's package. The owner fills iconSprite, appname and packagename
 * right after creating the item. Start then hooks up the click handler and copies those values
 * into the widgets. The click builds an ACTION_VIEW intent through the Java bridge and starts it
 * from the current Unity activity.
 */
using UnityEngine;

public class ListItem : MonoBehaviour {

    public UI2DSprite icon;
    public UILabel appLabel;
    public GameObject installbutton;
    
    [HideInInspector]
    public Sprite iconSprite;
    [HideInInspector]
    public string appname;
    [HideInInspector]
    public string packagename;

    void Start()
    {
        UIEventListener.Get(installbutton).onClick = installButtonClick;
        // The widgets are filled only here, so later changes to the fields need another initItem
        // call.
        initItem();
    }

    public void initItem() {
        icon.sprite2D = iconSprite;
        appLabel.text = appname;
    }

    public void installButtonClick(GameObject button)
    {
        Debug.Log("package name:" + packagename);
        openMarket(packagename);
    }

    public void openMarket(string package)
    {
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + package);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }

}
