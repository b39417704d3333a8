/*
 * Shows the isConnected object only while the game service reports CONNECTED. The check runs each
 * time this component is enabled, and other code can call CheckConnection to refresh it.
 */
using UnityEngine;

public class KK_CheckConnection : MonoBehaviour
{
    public GameObject isConnected;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    void OnEnable()
    {
        CheckConnection();
    }
    public void CheckConnection()
    {
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            isConnected.SetActive(true);
        }
        else
        {
            isConnected.SetActive(false);
        }
    }
}
