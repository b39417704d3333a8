/*
 * Sets this object's UI Text to a start prompt chosen by platform type, turning each <br> into a
 * newline. OnEnable calls CheckText only while checkedAlready is false. Unity runs OnEnable before
 * Start, and Start resets the flag, so the text is set on the first enable and again on the next
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RoadCrossing {
public class RCGTextByPlatform : MonoBehaviour {

    bool checkedAlready = false;

    public string computerText = "CLICK TO START";
    public string mobileText = "TAP TO START";
    public string tvText = "TAP TO START";
    public string consoleText = "PRESS 'A' TO START";

    void Start () {
        checkedAlready = false;
	}

    void OnEnable()
    {
        if (checkedAlready == false)
        {
            CheckText();
            checkedAlready = true;
        }
    }

    /// <summary>
    /// Writes the console, computer, TV or mobile text for the platform; a &lt;br&gt; in the inspector
    /// string becomes a real line break. Only Android is asked whether it is a TV.
    /// </summary>
    void CheckText()
    {
        // Consoles are tested first because they are not mobile platforms and would otherwise get
        // the computer text.
        if(Application.isConsolePlatform)
        {
            GetComponent<Text>().text = consoleText.Replace("<br>", "\n");
        }
        else if(!Application.isMobilePlatform)
        {
            GetComponent<Text>().text = computerText.Replace("<br>", "\n");
        }
        else if(Application.platform == RuntimePlatform.Android && isAndroidTv())
        {
            GetComponent<Text>().text = tvText.Replace("<br>", "\n");
        }
        else
        {
            GetComponent<Text>().text = mobileText.Replace("<br>", "\n");
        }
    }

    bool isAndroidTv()
    {

        // Asks the current activity's UiModeManager through JNI for the current mode type and
        // compares it with Configuration.UI_MODE_TYPE_TELEVISION.
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject UI_MODE_SERVICE = contextClass.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject>("getSystemService", UI_MODE_SERVICE);
        int uiMode = uiModeManager.Call<int>("getCurrentModeType");
        AndroidJavaClass configurationClass = new AndroidJavaClass("android.content.res.Configuration");
        int UI_MODE_TYPE_TELEVISION = configurationClass.GetStatic<int>("UI_MODE_TYPE_TELEVISION");
        // Even when the mode is not television, a device that lacks touch, vibration or location
        // service support is also counted as a TV.
        if(UI_MODE_TYPE_TELEVISION == uiMode)
            return true;
        else
            if(!Input.touchSupported || !SystemInfo.supportsVibration || !SystemInfo.supportsLocationService)
                return true;
            else
                return false;

    }
}
}
