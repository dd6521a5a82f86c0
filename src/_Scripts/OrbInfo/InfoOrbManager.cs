/*
 * Draws a row or a pair of rows of orb sprites across a backing sprite and shows which orbs are
 * lit or collected. Setup caches the backing and a template orb child, and SetNumOrbs hides that
 * template, destroys earlier copies and places fresh clones. The orb, light and collected-overlay
 * arrays run in parallel, one slot per orb. The orbCollected setter, EnableOrbs and OrbForIndex
 * all read those slots, so SetNumOrbs must run before they are used.
 */
using UnityEngine;

public class InfoOrbManager : MonoBehaviour {
	private Transform m_Transform;
	private tk2dSprite m_Backing, m_DefaultOrb;
	private tk2dSprite[] m_Orbs, m_OrbLights, m_OrbCollecteds;
	/// <summary>
	/// Twice the backing sprite's size.x, used as the width a single row must fit into; stays -1
	/// until Setup runs.
	/// </summary>
	private float m_BackingWidth = -1f;
	private float m_OrbPadding = 20f;
	private bool[] m_OrbCollected;
	/// <summary>
	/// Stays -1 until a count has been set, so OnEnable rebuilds only when there is a count to
	/// rebuild.
	/// </summary>
	private int m_NumOrbs = -1;

	// Use this for initialization
	void OnEnable () {
		if (m_Backing == null) {
			Setup();
		}
		// Forcing a rebuild on every re-enable recreates the clones from the template and resets
		// the collected flags to all false.
		if(m_NumOrbs != -1){
			SetNumOrbs(this.m_NumOrbs, true);
		}
	}

	void Setup(){
		m_Backing = GetComponent<tk2dSprite>();
		m_DefaultOrb = cachedTransform.FindChild ("InfoOrbs/InfoOrb").GetComponent<tk2dSprite>();
		m_BackingWidth = (m_Backing.size.x) * 2;
	}
	
	public void SetNumOrbs(int numOrbs) {
		SetNumOrbs (numOrbs, false);
	}
	
	public void SetNumOrbs(int numOrbs, bool forceRecreate) {
		if (m_Backing == null) {
			Setup();
		}
		// A call with an unchanged count keeps the existing clones and their lit and collected
		// state.
		if (!forceRecreate && m_Orbs != null && m_Orbs.Length == numOrbs) {
			return; // don't need to re-create
		}
		// turn off default orb to work as template
		if (m_DefaultOrb.cachedRenderer.enabled) {
			m_DefaultOrb.cachedRenderer.enabled = false;
			m_DefaultOrb.cachedTransform.FindChild ("OrbLight").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;
			m_DefaultOrb.cachedTransform.FindChild ("OrbCollected").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;
		}
		
		this.m_NumOrbs = numOrbs;
		// track orbs collected
		m_OrbCollected = new bool[m_NumOrbs];
		// reset orbs and recreate
		if (m_Orbs != null) {
			// Unity's Destroy is deferred to the end of the frame, so old clones can still be seen
			// during the frame they are replaced.
			for (int i = m_Orbs.Length - 1; i >= 0; --i) {
				Destroy (m_Orbs[i].gameObject);
			}
		}
		m_Orbs = new tk2dSprite[numOrbs];
		m_OrbLights = new tk2dSprite[numOrbs];
		m_OrbCollecteds = new tk2dSprite[numOrbs];
		if (numOrbs == 0) {
			return;
		}
		float orbWidth = m_DefaultOrb.size.x;
		// Half the unscaled width of one row, used to centre it on zero; for 4 orbs 60 wide with
		// padding 20 it is 120 + 30 = 150.
		float initialX = (numOrbs*orbWidth/2) + (numOrbs-1)*m_OrbPadding/2 ;
		float initialXLow = (numOrbs*orbWidth/2) + (numOrbs-1)*m_OrbPadding/2 ;
		float orbScale = 1f;
		if (numOrbs <= 8) {
			// should fit into one row, scale down as necessary
			float scale = (m_BackingWidth)/(initialX*2);
			// The fit ratio is floored to tenths and then reduced by 0.05, and never exceeds 1; a
			// ratio of 0.87 gives (8 - 0.5) / 10 = 0.75.
			orbScale = (Mathf.FloorToInt(scale*10)-.5f)/10f;
			orbScale = orbScale > 1f ? 1f : orbScale;
			orbWidth = orbWidth * orbScale;
			initialX = initialX * orbScale;
		}else if(numOrbs <= 20) {
			orbScale = 0.5f;
			orbWidth = orbWidth * orbScale;
			// For 9 to 20 orbs the top row holds ceil(n/2) orbs and the bottom row floor(n/2), so
			// 11 orbs give 6 on top and 5 below, each row centred on its own half width.
			initialX = (Mathf.CeilToInt(numOrbs/2f) * orbWidth/2) + (Mathf.CeilToInt(numOrbs/2f)-1) * (m_OrbPadding*orbScale)/2 ;
			initialXLow = (Mathf.FloorToInt(numOrbs/2f) * orbWidth/2) + (Mathf.FloorToInt(numOrbs/2f)-1) * (m_OrbPadding*orbScale)/2 ;
		}
		for (int i = 0; i < m_Orbs.Length; i++) {
			// copy orb
			tk2dSprite newOrb = (tk2dSprite) Instantiate(m_DefaultOrb);
			newOrb.name = "InfoOrb" + (i+1);
			newOrb.cachedTransform.parent = m_DefaultOrb.cachedTransform.parent;
			// position orbs based on orb size, orb num, orb padding
			if (numOrbs == 1) {
				// one orb
				newOrb.cachedTransform.localPosition = m_DefaultOrb.cachedTransform.localPosition;
			}else if (numOrbs <= 8) {
				// in one row, scaled down as necessary
				newOrb.cachedTransform.localScale = new Vector3(orbScale, orbScale, orbScale);
				// Orb i's centre is i widths plus i scaled paddings plus half a width, minus the
				// half row width, so orb 0 sits at the left edge of a centred row.
				newOrb.cachedTransform.localPosition = new Vector3(i*orbWidth + orbWidth/2 + (i)*(m_OrbPadding*orbScale) - initialX, m_DefaultOrb.cachedTransform.localPosition.y, m_DefaultOrb.cachedTransform.localPosition.z);
			}else if (numOrbs <= 20) {
				newOrb.cachedTransform.localScale = new Vector3(orbScale, orbScale, orbScale);
				// position
				int xIndex = (i+1 <= Mathf.CeilToInt(numOrbs/2f)) ? i : i - Mathf.CeilToInt (numOrbs/2f);
				// The top row is shifted up and the bottom row down by (orbWidth + m_OrbPadding) *
				// orbScale, using the already halved orbWidth.
				newOrb.cachedTransform.localPosition = new Vector3(xIndex*orbWidth + orbWidth/2 + (xIndex)*(m_OrbPadding*orbScale) - ((i+1 <= Mathf.CeilToInt(numOrbs/2f)) ? initialX : initialXLow),
				                                                   m_DefaultOrb.cachedTransform.localPosition.y + ((i+1 <= Mathf.CeilToInt(numOrbs/2f)) ? (orbWidth + m_OrbPadding) * orbScale: -(orbWidth + m_OrbPadding) * orbScale),
				                                                   m_DefaultOrb.cachedTransform.localPosition.z);
			}else{
				// Above 20 orbs the clones get no position or scale of their own.
				Debug.Log ("Too Many Orbs");
			}
			m_Orbs[i] = newOrb;
			m_OrbLights[i] = newOrb.cachedTransform.FindChild ("OrbLight").GetComponent<tk2dSprite>();
			m_OrbCollecteds[i] = newOrb.cachedTransform.FindChild ("OrbCollected").GetComponent<tk2dSprite>();
			m_Orbs[i].cachedRenderer.enabled = true;
			// New orbs start visible, with the light and collected overlays hidden to match the
			// fresh all-false flags.
			m_OrbLights[i].cachedRenderer.enabled = false;
			m_OrbCollecteds[i].cachedRenderer.enabled = false;
		}
	}
	
	public bool[] orbCollected{
		get{ return m_OrbCollected; }
		set{ 
			m_OrbCollected = value;
			// Overlays are only switched on, never off, and only when the array's length matches
			// the current orb count.
			if (m_OrbCollecteds != null && m_OrbCollecteds.Length == m_OrbCollected.Length) {
				for (int i = 0; i < m_OrbCollected.Length; ++i) {
					if (m_OrbCollected[i] == true){
						m_OrbCollecteds[i].cachedRenderer.enabled = true;
					}
				}
			}
		}
	}
	

	
	public Transform cachedTransform {
		get {
			if (this.m_Transform == null) {
				this.m_Transform = this.GetComponent<Transform>();
			}
			return this.m_Transform;
		}
	}

	public void EnableOrbs (int[] orbsToEnable) {
		for (int i = 0; i < orbsToEnable.Length; ++i) {
			tk2dSprite[] orbSprites = OrbForIndex( orbsToEnable[i]);
			if ( orbSprites != null ) {
				// Slot 2 of OrbForIndex's result is the collected overlay.
				orbSprites[2].cachedRenderer.enabled = true;
			}
		}
	}

	public tk2dSprite[] OrbForIndex( int index ) {
		// Indices are 1-based, so 0 or anything above the orb count yields null, as do mismatched
		// array lengths.
		if ((index-1) < 0 || (index-1) >= m_Orbs.Length ||
		    m_Orbs.Length != m_OrbLights.Length || m_Orbs.Length != m_OrbCollecteds.Length) {
			return null;
		}else{
			return new tk2dSprite[3] {m_Orbs[index-1], m_OrbLights[index-1], m_OrbCollecteds[index-1]};
		}
	}
}
