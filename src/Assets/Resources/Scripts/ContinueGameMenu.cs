using UnityEngine;
using System.Collections;

// The main menu's Continue Game screen: the save menu in its continue view, and a Menu button back to the main menu.
public class ContinueGameMenu : SaveMenu {
	
	private tk2dButton m_MenuButton;
	
	void Awake(){
		isContinueView = true;
	}
	
	public new IEnumerator coAnimIn(){
		cachedMenuButton.color = new Color(cachedMenuButton.color.r,cachedMenuButton.color.g,cachedMenuButton.color.b,0);
		cachedMenuButton.Show();
		cachedMenuButton.PlayColourAnimation(cachedMenuButton.color.r,cachedMenuButton.color.g,cachedMenuButton.color.b,1,0.4f);
		yield return StartCoroutine(base.coAnimIn());
		cachedMenuButton.enabled = true;
	}
	
	void MainMenuPressed(tk2dButton sender){
		StartCoroutine(coMainMenuPressed());
	}
	
	IEnumerator coMainMenuPressed(){
		cachedMenuButton.enabled = false;
		cachedMenuButton.PlayColourAnimation(cachedMenuButton.color.r,cachedMenuButton.color.g,cachedMenuButton.color.b,0,0.4f);
		yield return StartCoroutine(coAnimOut());
		cachedMenuButton.Hide();
		Populate(); // coAnimOut destroyed the slots: new hidden ones for the next coAnimIn
		StartCoroutine(GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().coMoveScreen(false));
	}
	
	public tk2dButton cachedMenuButton{get{
		if(m_MenuButton == null){
			m_MenuButton = cachedTransform.FindChild("MenuButtonTrans/MenuButton").GetComponent<tk2dButton>();
			m_MenuButton.ButtonPressedEvent += MainMenuPressed;
		}return m_MenuButton;
	}}
}
