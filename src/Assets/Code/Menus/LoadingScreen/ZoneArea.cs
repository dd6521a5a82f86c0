/*
 * Sets up one level marker on a zone map: a lock sprite while the level is locked, and a flag
 * button with star sprites when it is unlocked. OnEnable finds the "Lock" and "Flag" children,
 * collects the flag's child sprites as stars and routes flag presses to
 * levelSelectZone.ZonePressed with this object as userInfo, so levelSelectZone must be set before
 * the first enable. The star sprite IDs are resolved once and held in static fields. OnDisable
 * hides the lock, flag and stars and repeats the lookups, but not the event hookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneArea : MonoBehaviour {
	
	private Transform m_Transform;
	[HideInInspector]
	public LevelSelectZone levelSelectZone;

	public Level level = Level.China;
	public bool isUnlocked;
	public int numStars;
	public bool[] collectedOrbs = new bool[5];
	
	private tk2dSprite m_Lock;
	private tk2dButton m_Flag;
	private List<tk2dSprite> m_Stars = new List<tk2dSprite>();

	private static string m_StarLoSprite = "Lo-star";
	private static string m_StarHiSprite = "Hi-star";
	private static int m_StarLoSpriteId = -1;
	private static int m_StarHiSpriteId = -1; 

	public Transform cachedTransform{
		get{
			if(m_Transform == null){
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	void OnEnable () {
		if(m_Lock == null) {
			m_Lock = cachedTransform.FindChild("Lock").GetComponent<tk2dSprite>();
		}
		if(m_Flag == null) {
			m_Flag = cachedTransform.FindChild("Flag").GetComponent<tk2dButton>();
			// Subscribing only when m_Flag is first found adds the handler once, even over
			// repeated enable cycles.
			m_Flag.userInfo = this;
			m_Flag.ButtonPressedEvent += levelSelectZone.ZonePressed;
		}
		if(m_Stars.Count == 0) {
			// Iterating a Transform yields its direct children, so each child of the flag becomes
			// a star.
			foreach(Transform child in m_Flag.cachedTransform){
				if(child != m_Flag.cachedTransform){
					m_Stars.Add(child.GetComponent<tk2dSprite>());
				}
			}
		}
		if(m_StarLoSpriteId == -1) {
			// Needs at least one star child; with none, m_Stars[0] throws.
			m_StarLoSpriteId = m_Stars[0].GetSpriteIdByName(m_StarLoSprite);
		}
		if(m_StarHiSpriteId == -1) {
			m_StarHiSpriteId = m_Stars[0].GetSpriteIdByName(m_StarHiSprite);
		}
		
		if(!isUnlocked) {
			m_Lock.cachedRenderer.enabled = true;
			Move[] lockMovers = m_Lock.GetComponents<Move>();
			foreach(Move mover in lockMovers) {
				// Only movers with animID 0 are started; the rest stay as they are.
				if(mover.animID == 0){
					mover.enabled = true;
				}
			}
			m_Flag.cachedRenderer.enabled = false;
			m_Flag.enabled = false;
			foreach(tk2dSprite star in m_Stars) {
				star.cachedRenderer.enabled = false;
			}
		} else {
			m_Flag.cachedRenderer.enabled = true;
			m_Flag.enabled = true;
			for(int i = 0; i < m_Stars.Count; i++) {
				m_Stars[i].enabled = true;
				// The first numStars stars use the high sprite and the rest the low one. With 3
				// stars and numStars 2 that gives Hi, Hi, Lo.
				m_Stars[i].spriteId = (i < numStars) ? m_StarHiSpriteId : m_StarLoSpriteId;
				m_Stars[i].cachedRenderer.enabled = true;
				// The sprite component is switched on only while its ID changes and then off
				// again; its renderer stays enabled, so the star remains visible.
				m_Stars[i].enabled = false;
			}
			m_Lock.cachedRenderer.enabled = false;
		}
		
	}

	void OnDisable () {
		if(m_Lock == null) {
			m_Lock = cachedTransform.FindChild("Lock").GetComponent<tk2dSprite>();
		}
		if(m_Flag == null) {
			m_Flag = cachedTransform.FindChild("Flag").GetComponent<tk2dButton>();
		}
		if(m_Stars.Count == 0) {
			foreach(Transform child in m_Flag.cachedTransform){
				if(child != m_Flag.cachedTransform){
					m_Stars.Add(child.GetComponent<tk2dSprite>());
				}
			}
		}
		m_Lock.cachedRenderer.enabled = false;
		Move[] lockMovers = m_Lock.GetComponents<Move>();
		// Unlike OnEnable, this stops every mover on the lock, whatever its animID.
		foreach(Move mover in lockMovers) {
			mover.enabled = false;
		}
		m_Flag.cachedRenderer.enabled = false;
		for(int i = 0; i < m_Stars.Count; i++) {
			// Skips stars whose objects have already been destroyed.
			if(m_Stars[i]){
				m_Stars[i].enabled = false;
				m_Stars[i].cachedRenderer.enabled = false;
			}
		}
	
	}
}
