/*
 * Shows the game-service connection state by activating one entry of status, and mirrors the saved
 * AutoConnect preference on the autosign object. Update, OnEnable and a coroutine started in
 * OnEnable each call readStatus and then setThem, so the display follows the service singleton.
 * OnDisable clears doPoll, which ends the poller's loop the next time it wakes. changeConnection
 * only rewrites the AutoConnect preference based on the current state, and stillDisable forces it
 * off.
 */
using UnityEngine;

public class KK_SignInButton : MonoBehaviour
{
    public GameObject[] status;
    int current;
    bool doPoll;
    bool pollerRunning;
    float pollInterval = 0.3f;
    public GameObject board;

    public GameObject autosign;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        readStatus();
        setThem();
    }

    private void OnEnable()
    {
        readStatus();
        setThem();
        doPoll = true;
        StartCoroutine(Poller());
    }

    private void OnDisable()
    {
        doPoll = false;
    }

    public void changeConnection()
    {
        readStatus();
        setThem();

        if (PlayerPrefs.GetInt("AutoConnect", 0) == 1)
        {
            // With AutoConnect on, the flag is cleared unless the state is disconnected (0). With
            // it off, the flag is set unless the state is connected (1). For example, connected
            // with AutoConnect 1 stores 0.
            if (current != 0)
            {
            PlayerPrefs.SetInt("AutoConnect", 0);
            }
        }
        else if (current != 1)
        {
            PlayerPrefs.SetInt("AutoConnect", 1);
            
        }
    }

    public void stillDisable()
    {
        PlayerPrefs.SetInt("AutoConnect", 0);
    }

    System.Collections.IEnumerator Poller()
    {
        pollerRunning = true;
        // The loop repeats every pollInterval seconds (0.3) for as long as doPoll stays true, and
        // each pass refreshes the same display as Update.
        while (doPoll)
        {
            readStatus();
            setThem();
            
            if (PlayerPrefs.GetInt("AutoConnect", 0) == 1)
            {
                autosign.SetActive(true);
            }
            else
            {
                autosign.SetActive(false);
            }

            yield return new WaitForSeconds(pollInterval);
        }
        pollerRunning = false;
    }

    void readStatus()
    {
        
        if (
            UM_GameServiceManager.Instance.ConnectionSate ==
            UM_ConnectionState.CONNECTED)
        {
                current = 1;
        }
        else if (
            UM_GameServiceManager.Instance.ConnectionSate  ==
            UM_ConnectionState.CONNECTING)
        {
                current = 2;
                
        }
        else {
                        current = 0;
                
        }
        
    }
   void setThem() {
        // status is indexed by current: 0 is disconnected, 1 connected and 2 connecting. Only the
        // entry at that index is active, and none is when the array is shorter than the index.
        for (var c = 0; c < status.Length; c++) {
            if (c == current) {
                status[c].SetActive(true);
            }
            else {
                
                status[c].SetActive(false);
            }
        
        }
    if (PlayerPrefs.GetInt("AutoConnect", 0) == 1)
            {
                autosign.SetActive(true);
            }
            else
            {
                autosign.SetActive(false);
            }
    }
}
