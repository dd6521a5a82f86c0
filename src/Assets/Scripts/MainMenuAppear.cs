using UnityEngine;

/* This script should never be used while the game is running.
 * It is only intended for use within the editor while cretaing
 * screens to see how they will look when in place in game.
 */
public class MainMenuAppear : MonoBehaviour {
  // Use this for initialization
  void Start() {
    GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().AppearAndEnable();
  }
}
