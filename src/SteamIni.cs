using Steamworks;
using UnityEngine;

public class SteamIni : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // The game quits when the Steam client is not initialised.
        if (SteamManager.Initialized)
        {
            Debug.Log("Succesfully logged in " + SteamFriends.GetPersonaName());
        }
        else
        {
            Debug.Log("Error while initializing Steamworks... Quitting");
            Application.Quit();
        }
    }
}
