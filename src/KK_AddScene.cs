/*
 * At Awake, adds the scene named by mainMenuLevelName on top of the current scene, and skips the
 * load if that scene is already loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KK_AddScene : MonoBehaviour
{
    public string mainMenuLevelName = "KK_Traffic";
    private void Awake ()
    {
        if(!SceneManager.GetSceneByName(mainMenuLevelName).isLoaded)
        SceneManager.LoadScene(mainMenuLevelName, LoadSceneMode.Additive);
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
