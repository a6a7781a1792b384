/*
 * Drives a scrolling panel of items. When the centering component settles on a child, the dot
 * toggles are updated to match, and clicking an item opens its store page on Android.
 * OpenMorePanel and closeMorePanel only show and hide the panel object.
 */
using UnityEngine;

public class MorePanelController : MonoBehaviour {

	public UICenterOnChild MoreUICenter;
	public ToggleScripte[] dotToggles;
	public GameObject MorePanel;

	void Start () {
		MoreUICenter.onCenter = onDotCenter;
	}

	private void onDotCenter(GameObject centerObject)
	{
		// Child names must be 1-based integers: a child named 3 turns on dotToggles[2] and turns
		// all the others off. A non-numeric name makes int.Parse throw.
		int index = int.Parse(centerObject.name);
		for (int i = 0 ; i < dotToggles.Length ; i++)
		{
			if (i==index-1) {
				dotToggles[i].ClickToggleButtonStates(ToggleStates.ON);
			}
			else{
				dotToggles[i].ClickToggleButtonStates(ToggleStates.OFF);
			}
		}
	}
	
	public void OpenMorePanel(){
		
		MorePanel.SetActive(true);
	}
	
	public void closeMorePanel()
	{
		MorePanel.SetActive(false);
	}

	public void clickPanelContent(string name){
		
		// Item names 1 to 10 each map to one package; any other number does nothing.
		int itemId = int.Parse(name);
		switch (itemId) {
		case 1:		
			openMarket("com.forest.go");
			break;
		case 2:
			openMarket("com.forestfruit.crush");
			break;
		case 3:
			openMarket("com.pixel.city.attack");
			break;
		case 4:
			openMarket("com.space.starfighter3001free");
			break;
		case 5:
			openMarket("com.space.pixelshooter");
			break;
		case 6:
			openMarket("com.game.defense.war");
			break;
		case 7:
			openMarket("com.ultimate.towerdefense");
			break;
		case 8:
			openMarket("com.lesure.pixel.zombiewar");
			break;
		case 9:
			openMarket("com.zombie.hammer");
			break;
		case 10:
			openMarket("com.forest.bubble");
			break;
		default:
			break;
		}	
		
	}

	/// <summary>
	/// Uses Android Java calls to build a market details URI and start an ACTION_VIEW intent from
	/// the current Unity activity.
	/// </summary>
	public void openMarket(string package){
		// open activity
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id="+package);
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
	
}
