// The host's part: the start of the game, doing what the Unity player does. It keeps the prefs
// beside the program, registers the scenes, loads the first one (Menu) and runs frames until
// Application.Quit or the frame cap. It does not start the Steam client stand-in, so SteamIni quits.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

Host.SetPrefsFile(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
Example.Scenes.Register();
SceneManager.LoadScene("Menu");
Host.Run(36000);
return 0;
