using UnityEngine;

// The main menu's Continue Game screen: the save menu in its continue view.
public class ContinueGameMenu : SaveMenu {
	
	void Awake(){
		isContinueView = true;
	}
}
