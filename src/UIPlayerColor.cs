/*
 * Each frame copies a player controller's color onto this object's UI Graphic. Player 1 reads the
 * first controller, and any other value reads the second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerColor : MonoBehaviour
{
    public int player;
    Graphic g;
    void Start () {
        g = GetComponent<Graphic> ();
    }

    void Update () {
        if(player == 1){
            g.color = Common.playerController.color;
        }
        else{
            g.color = Common.player2Controller.color;
        }
    }
}
