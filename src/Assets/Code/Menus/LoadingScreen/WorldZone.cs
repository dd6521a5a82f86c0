/*
 * Shows a padlock sprite for one zone on the world map. While the zone is unlocked, the sprite
 * fades as the magnifying-glass transform comes near, and the zone reports its location to its
 * LevelSelectWorld. The locked and unlocked sprite IDs are looked up by name on first use and
 * stored in static fields that every instance shares. Start and the isLocked setter apply the
 * matching sprite.
 */
using UnityEngine;

public class WorldZone : MonoBehaviour {
	
	private Transform m_Transform;
	private tk2dSprite m_Sprite;

	public WorldLocation location;

	[HideInInspector]
	public Transform magGlass;
	[HideInInspector]
	public LevelSelectWorld zoneWorld;
	
	/// <summary>
	/// -1 marks "not yet looked up"; whichever instance needs an ID first resolves it for all.
	/// </summary>
	private static int s_LockedSpriteID = -1;
	private static int s_UnlockedSpriteID = -1;
	private static string s_LockedSpriteName = "Locked-padlock";
	private static string s_UnlockedSpriteName = "Large-Unlocked-padlock";
	
	public Transform cachedTransform{
		get{
			if(m_Transform == null){
				m_Transform = transform;
			}
			return m_Transform;
		}
	}
	public tk2dSprite cachedSprite
	{
		get
		{
			if(m_Sprite == null)
			{
				m_Sprite = GetComponent<tk2dSprite>();
			}
			return m_Sprite;
		}
	}

	private bool m_IsLocked = true;
	public bool isLocked
	{
		get
		{
			return m_IsLocked;
		}
		set
		{
			// The sprite changes only when the value actually changes, so assigning the same state
			// costs nothing.
			if(m_IsLocked != value)
			{
				m_IsLocked = value;
				if(m_IsLocked)
				{
					if(s_LockedSpriteID == -1)
					{
						s_LockedSpriteID = cachedSprite.GetSpriteIdByName(s_LockedSpriteName);
					}
					cachedSprite.spriteId = s_LockedSpriteID;
				}
				else
				{
					if(s_UnlockedSpriteID == -1)
					{
						s_UnlockedSpriteID = cachedSprite.GetSpriteIdByName(s_UnlockedSpriteName);
					}
					cachedSprite.spriteId = s_UnlockedSpriteID;
				}
			}
		}
	}

	void Start()
	{
		if(isLocked)
		{
			if(s_LockedSpriteID == -1)
			{
				s_LockedSpriteID = cachedSprite.GetSpriteIdByName(s_LockedSpriteName);
			}
			cachedSprite.spriteId = s_LockedSpriteID;
		}
		else
		{
			if(s_UnlockedSpriteID == -1)
			{
				s_UnlockedSpriteID = cachedSprite.GetSpriteIdByName(s_UnlockedSpriteName);
			}
			cachedSprite.spriteId = s_UnlockedSpriteID;
		}

	}

	bool needsReset;
	void Update(){
		if(!isLocked && magGlass != null){
			// Converting to Vector2 drops z, so only the on-screen x/y distance counts.
			Vector2 dist = cachedTransform.position - magGlass.position;
			float sqrDist = Mathf.Abs(Vector2.Dot(dist,dist));
			// 100000 is a squared distance, a radius of about 316 units. Alpha is sqrDist/100000,
			// so at a squared distance of 50000 the padlock is half transparent and at the centre
			// it is invisible.
			if(sqrDist < 100000f)
			{
				needsReset = true;
				cachedSprite.color = new Color(cachedSprite.color.r,
						cachedSprite.color.g,
						cachedSprite.color.b,
						sqrDist/100000f);
				// A location is set only when nothing is selected yet (-1), so the first zone the
				// glass reaches keeps the selection.
				if(zoneWorld && zoneWorld.selectedWorld == -1)
					zoneWorld.selectedWorld = (int)location;
			}
			else if(needsReset)
			{
				// needsReset restores full alpha once after the glass leaves, instead of writing
				// the colour every frame.
				needsReset = false;
				cachedSprite.color = new Color(cachedSprite.color.r,
						cachedSprite.color.g,
						cachedSprite.color.b,
						1f);
			}
		}
	}
}
