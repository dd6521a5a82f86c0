/*
 * Drives the player character of a side-scrolling level: GUI button events start runs and jumps,
 * coroutines work out vertical speed frame by frame, and trigger contacts decide where he lands.
 * Motion is mostly applied with flipped sign to the tile map's rigidbody, so the world scrolls
 * past a still character; near the first or last column, Update and coGetHurt hand horizontal
 * motion to the character's own rigidbody (m_MovingRichie) and back. Landing relies on three paths
 * working together: OnTriggerStay against platform box colliders, a downward raycast in
 * FixedUpdate when a fall step is long, and a counter that notices when ground contact stops.
 * Enemy contacts either stomp the enemy for score or start a hurt knockback. The flags
 * m_IsJumping, m_IsFalling, m_WillJump, m_IsHurt and m_IsIdle are shared by every coroutine and
 * decide which animation may start.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// cachedCharacter, currentAnimation and m_IsPaused are not declared here and come from the base
/// class chain; each cached* property below finds or creates its object on first read and then
/// keeps it.
/// </summary>
public class RichieController : BaseCharacterController
{
	#region Cached Variables
	
	private Transform m_Transform;
    public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}
	
    private BaseTileMap m_TileMap;
	/// <summary>
	/// GetComponentInChildren also checks the object itself, so the tile map may sit on the
	/// character's parent or anywhere under it; the character must therefore have a parent.
	/// </summary>
	public BaseTileMap cachedTileMap
	{
		get
		{
			if (m_TileMap == null)
			{
				m_TileMap = cachedTransform.parent.GetComponentInChildren<BaseTileMap>();
			}
			return m_TileMap;
		}
	}
	
	private FacialAnimations m_FacialAnimations;
	public FacialAnimations cachedFacialAnimations
	{
		get
		{
			if (m_FacialAnimations == null)
			{
				m_FacialAnimations = cachedTransform.GetComponent<FacialAnimations>();
			}
			return m_FacialAnimations;
		}
	}
	
	private Rigidbody m_Rigidbody;
	/// <summary>
	/// Reading this adds a new Rigidbody rather than looking one up. It starts with gravity off and
	/// every position axis frozen because the character normally stays put while the tile map
	/// moves; the hand-off code later frees X or Y when he must move himself.
	/// </summary>
	public Rigidbody cachedRigidbody
	{
		get
		{
			if (m_Rigidbody == null)
			{
				m_Rigidbody = this.gameObject.AddComponent<Rigidbody>();
				m_Rigidbody.useGravity = false;
				// Continuous detection keeps fast moves from passing through thin colliders
				// between physics steps.
				m_Rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
				m_Rigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX);
			}
			return m_Rigidbody;
		}
	}
	
	private CapsuleCollider m_Collider;
	/// <summary>
	/// Also added on first read; in scene units the capsule is 450 tall and 210 wide, centred 75
	/// above the pivot, so it spans y -150 to 300.
	/// </summary>
	public CapsuleCollider cachedCollider
	{
		get
		{
			if (m_Collider == null)
			{
				m_Collider = this.gameObject.AddComponent<CapsuleCollider>();
                m_Collider.center = new Vector3(0, 75, 0);
                m_Collider.radius = 105;
                m_Collider.height = 450;
			}
			return m_Collider;
		}
	}

	private Camera m_Camera;
	public Camera cachedCamera
	{
		get
		{
			if (m_Camera == null)
			{
                Transform checkTrans = this.cachedTransform;
                // Climbs the parent chain until an object carrying a camera is found, so a camera
                // above the character wins over the main camera.
                while(checkTrans != null && checkTrans.camera == null){
                    checkTrans = checkTrans.parent;
                }

				if (checkTrans != null && checkTrans.camera != null)
				{
                    m_Camera = checkTrans.camera;
				}
				// Falls back to the main camera only when no ancestor has one.
				if (m_Camera == null)
				{
					m_Camera = Camera.mainCamera;
				}
			}
			return m_Camera;
		}
	}
	
	/// <summary>
	/// MaxValue marks "not yet computed", since any real half width is smaller.
	/// </summary>
	private float m_ScreenWidth = System.Single.MaxValue;
	public float cachedScreenWidth
	{
		get
		{
			if (m_ScreenWidth == System.Single.MaxValue)
			{
                // orthographicSize is half the view height, so times aspect it is half the view
                // width; e.g. size 384 with aspect 1.5 gives 576. It is computed once, and the
                // edge checks treat -width and +width as the screen's edges.
                m_ScreenWidth = cachedCamera.orthographicSize * cachedCamera.aspect;
			}
			return m_ScreenWidth;
		}
	}

	private CustomGUI m_GUI;
	public CustomGUI cachedGUI
	{
		get
		{
			if (m_GUI == null)
			{
                CustomGUI guiToUse = null;
                Transform searchTrans = cachedTransform.parent;
                // Starts at the parent and searches each ancestor's whole subtree, so the nearest
                // enclosing GUI is found first.
                while (guiToUse == null && searchTrans != null)
                {
                    guiToUse = searchTrans.GetComponentInChildren<CustomGUI>();
                    if(guiToUse == null){
                        searchTrans = searchTrans.parent;
                    }
                }

                if(guiToUse != null){
                    m_GUI = guiToUse;
                } else {
                    // m_GUI stays null, so every later read searches and logs again.
                    Debug.LogError("Error! Couldn't Find GUI in Scene");
                }
			}
			return m_GUI;
		}
		
		set
		{
			// Lets other code hand in the GUI and skip the search.
			m_GUI = value;
		}
	}

    private tk2dSprite m_Shadow;
    private bool m_CheckedShadow;
    public tk2dSprite cachedShadow
    {
        get
        {
            // m_CheckedShadow makes the lookup run once; it is set before the nested cachedShadow
            // reads below, so those reads return m_Shadow instead of entering this block again.
            if (!m_CheckedShadow && m_Shadow == null)
            {
                m_CheckedShadow = true;
                m_Shadow = cachedTransform.FindChild("Shadow").GetComponent<tk2dSprite>();
                // Reparenting the shadow onto the tile map cells makes it scroll with the world,
                // so Update only has to copy the character's x onto it.
                cachedShadow.cachedTransform.parent = cachedTileMap.cachedCells;
                // On the Germany map the tile map's shared ground height is overwritten with 75
                // before the position below uses it.
                if(cachedTileMap.GetType() == typeof(Germany)){
                    cachedTileMap.cachedGroundY = 75;
                }
                // Puts the shadow at the ground line plus half the feet distance (60); e.g. cells
                // at y 0 with ground 75 place it at 135.
                cachedShadow.cachedTransform.position = new Vector3(cachedShadow.cachedTransform.position.x, cachedTileMap.cachedCells.position.y + cachedTileMap.cachedGroundY + m_CharDistanceToFeet * 0.5f, cachedShadow.cachedTransform.position.z);
            }
            return m_Shadow;
        }
    }
	#endregion

    private BaseLevel m_Level;

	/// <summary>
	/// True while rising in coJump; coJump clears it to cancel a jump in progress, and
	/// coPerformFall stops as soon as it turns true again.
	/// </summary>
	private bool m_IsJumping;
    /// <summary>
    /// Set at the start of coJump so Idle and Run do not replace the jump animation before the rise
    /// begins.
    /// </summary>
    private bool m_WillJump;
    private bool m_IsFalling;
    public bool isFalling
    {
        get
        {
            return m_IsFalling;
        }
        set
        {
            m_IsFalling = value;
        }
    }
    /// <summary>
    /// Set for the whole knockback in coGetHurt; Run then leaves facing and velocity alone.
    /// </summary>
    private bool m_IsHurt;
    /// <summary>
    /// Upward speed, positive while rising; it is applied to the tile map body with the sign
    /// flipped, so the world moves down as he rises.
    /// </summary>
    private float m_CurrYVel;
    /// <summary>
    /// The platform he stands on, with its sprite, transform and size; code that leaves a platform
    /// clears these together.
    /// </summary>
    private BoxCollider m_Ground;
    private tk2dSlicedSprite m_GroundSprite;
    private Transform m_GroundTrans;
    /// <summary>
    /// Depth of the lowest floor; fall targets aimed at it are stored as its negative.
    /// </summary>
    private float m_AbsoluteGround;
    /// <summary>
    /// Local y the tile map cells must reach for the current fall to end.
    /// </summary>
    private float m_LandYPos;
    private float m_BounceDistX;
    /// <summary>
    /// Steps since he last touched his ground: FixedUpdate adds one per step while grounded and
    /// OnTriggerStay resets it to 0 on contact; 2 means ground was lost, 4 comes from the
    /// hidden-platform check.
    /// </summary>
    private int m_NeedsToCheckGround;
    private bool m_IsIdle;
    private bool m_IsRunning;
    /// <summary>
    /// True when horizontal motion goes to the character's own body instead of the tile map, which
    /// happens only near either end of the map.
    /// </summary>
    private bool m_MovingRichie;
    /// <summary>
    /// Asks coPerformFall to queue idle after the landing, set when an edge stop happens in
    /// mid-air.
    /// </summary>
    private bool m_IdleOnLand;
    /// <summary>
    /// Consecutive enemy bounces; each lowers the next bounce by a tenth of a jump, and a platform
    /// landing resets it.
    /// </summary>
    private int m_BounceCount;
    /// <summary>
    /// Velocities saved by Pause and restored by Resume.
    /// </summary>
    private Vector3 m_OldToMoveVelocity;
    private Vector3 m_OldCachedBodyVelocity;

	[HideInInspector]
	public Level loadedLevel;

	
	/// <summary>
	/// The character's resting local y; landing heights are measured from it and a pit fall puts
	/// him back at it.
	/// </summary>
	private float m_RichieStartY = -270f;
	
	/// <summary>
	/// Units per second; gravity removes m_FallVelocity × deltaTime from the vertical speed each
	/// frame, e.g. about 33 per frame at 60 fps.
	/// </summary>
	private float m_JumpVelocity = 1600f;
	private float m_FallVelocity = 2000f;
    /// <summary>
    /// True while the character body itself falls into a pit; FixedUpdate then tracks his body
    /// instead of the tile map.
    /// </summary>
    private bool m_RichieFalling;

    /// <summary>
    /// Layer index whose colliders OnTriggerStay ignores; -1 until OnEnable looks it up.
    /// </summary>
    private int m_OtherCollidableLayerIndex = -1;
    /// <summary>
    /// When false the lowest floor is a pit: reaching it hands the fall to the character body and
    /// can end the game.
    /// </summary>
    [HideInInspector]
    public bool collideWithAbsoluteGround = true;
    
    /// <summary>
    /// Holds the NameToLayer result for "Collidable" and is passed as the mask of the raycast in
    /// FixedUpdate.
    /// </summary>
    private int m_LayerMask;
	/// <summary>
	/// Moving body's position at the last FixedUpdate, used to measure how far a fall went in one
	/// step.
	/// </summary>
	private Vector3 m_PreviousPos;
	private float m_MaxFallSpeed;
	
	/// <summary>
	/// Character measures in scene units: feet 120 below the pivot and 150 wide; the landing tests
	/// use fractions, 84 for 0.7 of the feet distance and 30 for a fifth of the width.
	/// </summary>
	private Vector2 m_GroundSize = Vector2.zero;
	private float m_CharDistanceToFeet = 120f;
	private float m_CharWidth = 150f;
	
	/// <summary>
	/// True when standing on the lowest floor; with a solid floor it makes OnTriggerStay and
	/// FixedUpdate return early.
	/// </summary>
	private bool m_OnAbsGround = true;
    /// <summary>
    /// Facing and run speed; Run keeps the sign of m_MoveSpeed matching m_NextDirIsRight, positive
    /// meaning right.
    /// </summary>
    private bool m_NextDirIsRight = true;
    private float m_MoveSpeed = 800f;

    /// <summary>
    /// The tile map cells and body moved in his place; assigned in OnEnable and used by every
    /// movement method.
    /// </summary>
    private Transform transformToMove;
    private Rigidbody rigidBodyToMove;


    /// <summary>
    /// Lazy cache of sprite ids, one slot per Costume value, filled by SetCostume on first use.
    /// </summary>
    private CostumeData[] m_CostumeData = new CostumeData[(int)Costume.Count];

    /// <summary>
    /// Animation indices as ints for PlayAnimation.
    /// </summary>
    private const int RunAnimation = (int)RichieAnimation.Run;
    private const int JumpAnimation = (int)RichieAnimation.Jump;
    private const int FallAnimation = (int)RichieAnimation.Fall;
    private const int IdleAnimation = (int)RichieAnimation.Idle;
    private const int TrickJumpAnimation = (int)RichieAnimation.JumpFlip;
    private const int LandAnimation = (int)RichieAnimation.Land;
    private const int HurtAnimation = (int)RichieAnimation.GetHurt;


    /// <summary>
    /// Written back onto the character body at the start of every collision.
    /// </summary>
    private Vector3 m_StoredVelocity = Vector3.zero;
	/// <summary>
	/// Runs each time the component is enabled: looks up layers and scene objects, works out the
	/// lowest floor, hooks the GUI buttons and starts idling.
	/// </summary>
	private void OnEnable(){
        // NameToLayer gives -1 for a layer name that does not exist.
        m_LayerMask = LayerMask.NameToLayer("Collidable");
        m_OtherCollidableLayerIndex = LayerMask.NameToLayer("OtherCollidable");    
        if (cachedTileMap == null) { enabled = false; return; } // no level around him (the trailer moves him itself): nothing to drive

        rigidBodyToMove = cachedTileMap.cachedRigidbody;
        transformToMove = cachedTileMap.cachedCells;

        // Solid floor: depth comes from his local y and the ground height, e.g. local y -270 and
        // ground 75 give 270 + 150 + 75 = 495, so a fall ends at cells y -495. Pit: half the view
        // height minus the tile map's minY.
        m_AbsoluteGround = cachedTileMap.isGroundCollidable ? -cachedTransform.localPosition.y + cachedTileMap.cachedGroundY * 2 + 75 : cachedCamera.orthographicSize - cachedTileMap.minY;
        collideWithAbsoluteGround = cachedTileMap.isGroundCollidable;

        // China hides the shadow and Netherlands raises it; the first read here runs the shadow
        // lookup.
        if(cachedShadow && cachedTileMap.GetType() == typeof(China)){
            cachedShadow.cachedRenderer.enabled = false;
        }
        if(cachedShadow && cachedTileMap.GetType() == typeof(Netherlands)){
            cachedShadow.cachedTransform.localPosition = new Vector3(cachedShadow.cachedTransform.localPosition.x, 320f, -11f);
        }

        // Jump press jumps; each arrow starts a run on press and stops or reverses it on release.
        cachedGUI.cachedJumpButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.JumpPressed);
        cachedGUI.cachedLeftButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.LeftDown);
        cachedGUI.cachedLeftButton.ButtonUpEvent += new tk2dButton.ButtonHandlerDelegate(this.LeftUp);
        cachedGUI.cachedRightButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(this.RightDown);
        cachedGUI.cachedRightButton.ButtonUpEvent += new tk2dButton.ButtonHandlerDelegate(this.RightUp);
        
        // Every character part gets this controller as its parent controller.
        foreach (BaseCharacterPart part in cachedCharacter.cachedParts)
        {
            part.parentController = this;
        }
        
        // Reading these properties creates the collider and rigidbody, so these checks also set up
        // his physics before the first frame.
        if (cachedCollider == null)
        {
            Debug.LogError("Error! Couldn't Get Collider on Character Controller!");
        }
        if (cachedRigidbody == null)
        {
            Debug.LogError("Error! Couldn't Get Rigidbody on Character Controller!");
        }
        
        Idle();
    }
	
	/// <summary>
	/// Stops the scene and saves both bodies' velocities before zeroing them, so Resume can restore
	/// them.
	/// </summary>
	public override void Pause(){
		base.Pause();
		cachedTileMap.Pause();
		cachedFacialAnimations.enabled = false;
        m_OldToMoveVelocity = rigidBodyToMove.velocity;
        m_OldCachedBodyVelocity = cachedRigidbody.velocity;
        cachedRigidbody.velocity = Vector3.zero;
		rigidBodyToMove.velocity = Vector3.zero;
	}
	
	public override void Resume(){
		base.Resume();
		cachedTileMap.Resume();
		cachedFacialAnimations.enabled = true;
        rigidBodyToMove.velocity = m_OldToMoveVelocity;
        cachedRigidbody.velocity = m_OldCachedBodyVelocity;
    }

    /// <summary>
    /// Like Pause but without saving velocities; disabling the component stops Update and
    /// FixedUpdate, and the coroutine loops that test this.enabled end.
    /// </summary>
    public void End(){
        base.Pause();
        cachedTileMap.Pause();
        cachedFacialAnimations.enabled = false;
        this.enabled = false;
        cachedRigidbody.velocity = Vector3.zero;
        rigidBodyToMove.velocity = Vector3.zero;
    }

	private void OnCollisionEnter(Collision col){
        // The physics response is replaced first by restoring m_StoredVelocity on his body.
        cachedRigidbody.velocity = m_StoredVelocity;
		GameObject collidedObject = col.gameObject;
		string collidedTag = collidedObject.tag;
		// Enemies are recognised by tag; GetComponent may give null, which EnemyCollision ignores.
		if(collidedTag.Equals("Enemy")){
			BaseAppliance appliance = collidedObject.GetComponent<BaseAppliance>();
            EnemyCollision(appliance);
			return;
		}
	}


    /// <summary>
    /// Decides landings. Physics calls it for each trigger he overlaps, and FixedUpdate calls it
    /// with a raycast hit. On his current ground it only resets the ground counter; otherwise it
    /// takes a box below his feet as the new platform and picks one of three landing outcomes.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        // Skip disabled colliders, contacts while still rising (m_CurrYVel > 0) and the
        // OtherCollidable layer.
        if (!col.enabled || m_CurrYVel > 0 || col.gameObject.layer == m_OtherCollidableLayerIndex)
        {
            return;
        }
        
        // Still touching the same ground, or standing on a solid lowest floor: reset the counter
        // FixedUpdate uses to notice he has left.
        if ((m_Ground != null && col == m_Ground) || (cachedTileMap.isGroundCollidable && m_OnAbsGround))
        {
            m_NeedsToCheckGround = 0;
            return;
        }

        
        // Triggers that get this far must be box colliders; the cast throws for any other type.
        BoxCollider collider = (BoxCollider) col;
        // Only colliders whose pivot is more than 84 below his pivot count as ground; anything
        // higher is skipped.
        if (collider.transform.position.y < cachedCharacter.cachedTransform.position.y - m_CharDistanceToFeet * 0.70f)
        {
            m_Ground = collider;
            m_GroundSprite = collider.GetComponent<tk2dSlicedSprite>();
            m_GroundTrans = collider.transform;
            m_GroundSize = collider.size;
            
            // Landing on a platform ends a chain of enemy bounces.
            m_BounceCount = 0;

            // Parent and own local offsets are added to get the platform height inside the tile
            // map.
            Vector3 groundPos = m_GroundTrans.parent.localPosition + m_GroundTrans.localPosition;
            // Cells y that puts the platform under his feet, e.g. ground at local y 100 with
            // height 50 gives -(100 + 270) - 50 - 115 = -535.
            m_LandYPos = -(groundPos.y - m_RichieStartY) - m_GroundSize.y - 115f; 


            // He spans 75 either side of his x; the platform is taken to run from its pivot x to
            // pivot x plus its width.
            float rightSide = cachedTransform.position.x + m_CharWidth / 2;
            float leftSide = cachedTransform.position.x - m_CharWidth / 2;

            float groundLeft = m_GroundTrans.position.x;
            float groundRight = m_GroundTrans.position.x + m_GroundSize.x;

            // Over a pit, a target greater than -m_AbsoluteGround is replaced by it.
            if(!cachedTileMap.isGroundCollidable && m_LandYPos > -m_AbsoluteGround){
                m_LandYPos = -m_AbsoluteGround;
            }
            
            // Only an airborne character lands; a grounded one only gets the hidden-platform check
            // below.
            if (m_IsJumping || m_IsFalling)
            {
                // Direction comes from the sign of m_MoveSpeed; both are false when he is not
                // running.
                bool runningRight = m_IsRunning && m_MoveSpeed > 0;
                bool runningLeft = m_IsRunning && m_MoveSpeed < 0;

                //Center Point of character
                float focus1 = cachedTransform.position.x - m_CharWidth / 5;
                // Points 30 either side of his x, used to judge how much of the platform lies
                // under him.
                float focus2 = cachedTransform.position.x + m_CharWidth / 5;

                // Moving away from a platform lying wholly beyond his trailing side: he is not
                // landed on it and the fall carries on to the lowest floor.
                if ((runningLeft && groundLeft > rightSide) || (runningRight && groundRight < leftSide))
                {
                    //Slipped off an edge
                    if (m_MovingRichie)
                    {
                        // He moves himself: he is placed a full width (150) clear of whichever
                        // side of the platform is nearer, chosen by whether its pivot lies right
                        // of his x plus 30.
                        m_BounceDistX = m_GroundTrans.position.x > cachedTransform.position.x + m_CharWidth / 5 ? m_GroundTrans.position.x - m_CharWidth : m_GroundTrans.position.x + m_GroundSize.x + m_CharWidth;

                        cachedTransform.localPosition = new Vector3(m_BounceDistX, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
                    }
                    else
                    {
                        // The world moves: a half-width offset from the platform edge is added to
                        // the cells' x instead.
                        m_BounceDistX = m_GroundTrans.position.x > cachedTransform.position.x + m_CharWidth / 5 ? m_GroundTrans.position.x - m_CharWidth / 2 : m_GroundTrans.position.x + m_GroundSize.x + m_CharWidth / 2;

                        transformToMove.localPosition = new Vector3(transformToMove.localPosition.x + m_BounceDistX, transformToMove.localPosition.y, transformToMove.localPosition.z);
                    }
                    m_LandYPos = -m_AbsoluteGround;
                    m_Ground = null;
                    m_GroundTrans = null;
                    m_GroundSize = Vector2.zero;

                    // Land plays briefly with Fall queued behind it, then the fall restarts toward
                    // the lowest floor.
                    cachedCharacter.PlayAnimation(LandAnimation, null, 0, 0.1f, 0, new BaseCharacterQueuedAnimation(FallAnimation, null, 0f, 0.1f, 0, null));
                    StartCoroutine(coPerformFall());
                }
                //Has Enough to Safely Land
                else if (!m_IsRunning && (groundLeft > focus1 || groundRight < focus2) || (runningRight && groundLeft > focus1) || (runningLeft && groundRight < focus2))
                {
                    //Land on one foot
                    if (m_MovingRichie)
                    {
                        // Platform does not cover the 60-unit zone around his centre (or ahead of
                        // it when running), so he lands but is nudged; moving himself, he shifts
                        // 75 toward the platform's centre, e.g. centre to his right gives -75 and
                        // his x grows by 75.
                        m_BounceDistX = m_GroundTrans.position.x + m_GroundSize.x / 2 > cachedTransform.position.x + m_CharWidth / 5 ? -m_CharWidth / 2 : m_CharWidth / 2;

                        cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x - m_BounceDistX, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
                        transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
                    }
                    else
                    {
                        // The world moves: the offset is built from the platform's pivot or right
                        // edge and added to the cells' x as the cells drop to the landing height.
                        m_BounceDistX = m_GroundTrans.position.x + m_GroundSize.x / 2 > cachedTransform.position.x + m_CharWidth / 5 ? m_GroundTrans.position.x - m_CharWidth / 2 : m_GroundTrans.position.x + m_GroundSize.x + m_CharWidth / 2;

                        transformToMove.localPosition = new Vector3(transformToMove.localPosition.x + m_BounceDistX, m_LandYPos, transformToMove.localPosition.z);
                    }

                    // The tile map also receives the new target height.
                    cachedTileMap.nextYPos = m_LandYPos;

                    // Stops the vertical motion; Land calls AnimationComplete, which later resumes
                    // running or idles. Clearing both flags ends the coJump loop, and with the
                    // cells already at the target the coPerformFall loop ends too; its pit loop
                    // also waits for m_IsFalling to drop.
                    m_CurrYVel = 0f;
                    rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0, rigidBodyToMove.velocity.z);
                    m_IsIdle = false;
                    cachedCharacter.PlayAnimation(LandAnimation, AnimationComplete, 0f, 0.1f, 0, null);
                    m_IsJumping = false;
                    m_IsFalling = false;
                }
                else
                {
                    // Platform covers his centre zone: plain landing with no nudge.
                    m_CurrYVel = 0f;
					rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0, rigidBodyToMove.velocity.z);
                    transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
                    m_IsIdle = false;
                    cachedCharacter.PlayAnimation(LandAnimation, AnimationComplete, 0f, 0.1f, 0, null); 
                    m_IsJumping = false;
                    m_IsFalling = false;
                }
            }
            else if (m_GroundSprite && !m_GroundSprite.cachedRenderer.enabled)
            {
                // Grounded over a platform with a hidden sprite: once he stands wholly beyond it,
                // the counter is set to 3, so it becomes 4 at the next FixedUpdate and is handled
                // the step after unless a ground contact resets it.
                if (groundLeft > rightSide || groundRight < leftSide)
                {
                    m_NeedsToCheckGround = 3;
                }

            }
        }
    }
    
    /// <summary>
    /// Stomp or hurt, decided by height: his feet (his y minus 60) must be above the enemy's top
    /// plus 20 percent, e.g. charTopY 100 needs feet above 120.
    /// </summary>
    public void EnemyCollision(BaseAppliance enemy)
    {
        if (enemy == null)
        {
            return;
        }

        if (cachedTransform.position.y - m_CharDistanceToFeet * 0.5f > enemy.charTopY + enemy.charTopY * 0.2f)
        {
            if (m_IsRunning)
            {
                // Random.Range on ints leaves out the upper bound, so only 8 and 9 of 0 to 9 pick
                // the trick animation: 20 percent.
                if (Random.Range(0, 10) >= 8)
                {
                    m_IsIdle = false;
                    cachedCharacter.PlayAnimation(TrickJumpAnimation, null); // TRICK
                }
                else
                {
                    m_IsIdle = false;
                    cachedCharacter.PlayAnimation(JumpAnimation, null);
                }
            }
            else
            {
                m_IsIdle = false;
                cachedCharacter.PlayAnimation(JumpAnimation, null);
            }
            
            // Bounce jump, weaker with each chained bounce; the enemy dies and 500 points are
            // added by a coroutine run on the GUI.
            StartCoroutine(coJump(true));
            enemy.SetState(ApplianceState.Die);
            cachedGUI.StartCoroutine(cachedGUI.coAddScore(500));
            if (SoundManager.Current)
            {
                SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("EnemyDead"));
            }
        }
        else
        {
            // Penalty by appliance type: 1000, 2000 or 3000 points; a type not listed costs
            // nothing.
            switch (enemy.applianceType)
            {
                case Appliance.Bulb:
                case Appliance.Phone:
                case Appliance.Television:
                    cachedGUI.StartCoroutine(cachedGUI.coLoseScore(1000));
                    break;
                case Appliance.Fridge:
                case Appliance.Microwave:
                case Appliance.Toaster:
                case Appliance.WashingMachine:
                    cachedGUI.StartCoroutine(cachedGUI.coLoseScore(2000));
                    break;
                case Appliance.HairDryer:
                case Appliance.Iron:
                case Appliance.Kettle:
                case Appliance.Oven:
                    cachedGUI.StartCoroutine(cachedGUI.coLoseScore(3000));
                    break;
            }
            cachedRigidbody.velocity = Vector3.zero;
            // Knockback goes away from the enemy: -1 when he stands left of it.
            StartCoroutine(coGetHurt(cachedTransform.position.x < enemy.cachedTransform.position.x ? -1 : 1));
            // The enemy is turned to face him, its time reset to 0 and its pauseTime set to 0.75.
            enemy.cachedTransform.localScale = new Vector3(cachedTransform.position.x < enemy.cachedTransform.position.x ? -1 : 1, enemy.cachedTransform.localScale.y, enemy.cachedTransform.localScale.z);
            enemy.time = 0;
            enemy.pauseTime = 0.75f;
            // 20 percent of hits play the first injury sound, the rest the second.
            if (Random.Range(0, 10) >= 8)
            {
                if (SoundManager.Current)
                {
                    SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieInjured1"));
                }
            }
            else
            {
                if (SoundManager.Current)
                {
                    SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieInjured2"));
                }
            }
        }
    }

    /// <summary>
    /// Knockback: a half-strength upward hop with controls disabled and a drift at half run speed
    /// away from the enemy, then a full fall through coPerformFall before control returns.
    /// </summary>
    private IEnumerator coGetHurt(float direction)
    {
        // Running stops unless an arrow is still held, so the velocity restored at the end resumes
        // a run only when one is.
        if (!cachedGUI.cachedLeftButton.buttonDown && !cachedGUI.cachedRightButton.buttonDown){
            m_IsRunning = false;
        }
        // Half the jump speed, 800; at 60 fps gravity brings it to 0 in about 24 frames.
        m_CurrYVel = m_JumpVelocity / 2f;
        cachedGUI.cachedLeftButton.enabled = false;
        cachedGUI.cachedRightButton.enabled = false;
        cachedGUI.cachedJumpButton.enabled = false;
        m_IsFalling = true;
        m_IsHurt = true;
        cachedFacialAnimations.SetToHurt();
        m_IsIdle = false;
        cachedCharacter.PlayAnimation(HurtAnimation, null);
        while (m_CurrYVel > 0 && this.enabled)
        {
            while (m_IsPaused)
            {
                yield return 0;
            }
            // Clamped at zero so the loop ends exactly at the top of the hop.
            if (m_CurrYVel - m_FallVelocity / (1f / Time.deltaTime) < 0)
            {
                m_CurrYVel = 0f;
            }
            else
            {
                m_CurrYVel -= m_FallVelocity / (1f / Time.deltaTime);
            }
            rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, -m_CurrYVel, rigidBodyToMove.velocity.z);

            // Half the run speed with the knockback's sign: ±400.
            float xVel = Mathf.Abs(m_MoveSpeed) * direction / 2;
			// Same hand-off as Update, driven by the knockback speed: near either end of the map
			// motion switches from the tile map to his body and back.
			if(!m_MovingRichie){
                // Drifting left at the first column: the map's left edge is the cells' x minus one
                // column.
                if (direction < 0 && cachedTileMap.isAtMinColumn)
                {
					float tileMapLeft = cachedTileMap.cachedCells.position.x - cachedTileMap.cachedColumnWidth;
                    // If half a frame's drift brings that edge onto the screen, the cells are
                    // snapped so the edge sits on the screen's left edge and he moves himself.
                    if (tileMapLeft + (xVel / (2f / Time.deltaTime)) >= -cachedScreenWidth)
                    {
                        m_MovingRichie = true;
                        // The velocity is handed over with its sign flipped because the world
                        // moves opposite to him; the tile map's X is then frozen and his X freed.
                        cachedRigidbody.velocity = new Vector3(-rigidBodyToMove.velocity.x, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                        rigidBodyToMove.velocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                        transformToMove.position = new Vector3(-cachedScreenWidth + cachedTileMap.cachedColumnWidth, transformToMove.position.y, transformToMove.position.z);
						rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX);
                        cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY);
                    }
                }
                else if (direction > 0 && cachedTileMap.isAtMaxColumn)
                {
					float tileMapLeft = cachedTileMap.cachedCells.position.x - cachedTileMap.cachedColumnWidth;
                    // Mirror case at the last column, using the map's full width for its right
                    // edge.
                    if (tileMapLeft + cachedTileMap.cachedFullWidth - (xVel / (2f / Time.deltaTime)) <= cachedScreenWidth)
                    {
                        m_MovingRichie = true;
                        cachedRigidbody.velocity = new Vector3(-rigidBodyToMove.velocity.x, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                        rigidBodyToMove.velocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                        transformToMove.position = new Vector3(cachedScreenWidth - cachedTileMap.cachedFullWidth + cachedTileMap.cachedColumnWidth, transformToMove.position.y, transformToMove.position.z);
						rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX);
                        cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY);
                    }
                }
            } else if (cachedTileMap.isAtMinColumn)
            {
                // Already moving himself at the first column.
                if (direction < 0)
                {
                    // Reaching the screen's left edge (his x minus 150 at -width) stops the drift;
                    // idle waits for the landing if airborne.
                    if (cachedTransform.position.x - xVel / (1f / Time.deltaTime) - m_CharWidth <= -cachedScreenWidth)
                    {
                        xVel = 0;

                        if (m_IsJumping || m_IsFalling)
                        {
                            m_IdleOnLand = true;
                        } else {
                            Idle();
                        }
                    }
                } else if (cachedTransform.position.x + (xVel / (1f / Time.deltaTime)) >= 0)
                {
                    // Drifting back right past x 0: he is pinned at 0 and the tile map scrolls
                    // again with his former velocity.
                    cachedTransform.position = new Vector3(0, cachedTransform.position.y, cachedTransform.position.z);
                    m_MovingRichie = false;
                    rigidBodyToMove.velocity = new Vector3(-cachedRigidbody.velocity.x, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                    cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                    rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ);
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
                }
            } else if (cachedTileMap.isAtMaxColumn) {
                // Last column: a drift right stops at the screen's right edge, a drift left past x
                // 0 hands motion back to the tile map.
                if (direction > 0)
                {
                    if (cachedTransform.position.x + (xVel / (1f / Time.deltaTime)) + m_CharWidth >= cachedScreenWidth)
                    {
                        xVel = 0;

                        if (m_IsJumping || m_IsFalling)
                        {
                            m_IdleOnLand = true;
                        }
                        else
                        {
                            Idle();
                        }
                    }
                }
                else if (cachedTransform.position.x - (xVel / (1f / Time.deltaTime)) <= 0)
                {
                    cachedTransform.position = new Vector3(0, cachedTransform.position.y, cachedTransform.position.z);
                    m_MovingRichie = false;
                    rigidBodyToMove.velocity = new Vector3(-cachedRigidbody.velocity.x, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                    cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                    rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ);
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
                }
            }

            // The drift goes to whichever body moves, sign flipped for the tile map.
            if (m_MovingRichie)
            {
                cachedRigidbody.velocity = new Vector3(xVel, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
            }
            else
            {
                rigidBodyToMove.velocity = new Vector3(-xVel, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
            }
            yield return 0;
        }

        // Top of the hop: any ground is dropped so the fall aims at the lowest floor.
        m_LandYPos = -m_AbsoluteGround;
        m_Ground = null;
        m_GroundTrans = null;
        m_GroundSize = Vector2.zero;

        if (this.enabled)
        {
            // Waits for the whole fall, pit fall included, before control returns.
            yield return StartCoroutine(coPerformFall());
        }
        if (this.enabled)
        {
            // Resumes the run velocity if an arrow is still held, otherwise stands still, then
            // restores face and buttons.
            rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0, rigidBodyToMove.velocity.z);
            if (m_MovingRichie)
            {
                cachedRigidbody.velocity = new Vector3(m_IsRunning ? m_MoveSpeed : 0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
            }
            else
            {
                rigidBodyToMove.velocity = new Vector3(m_IsRunning ? -m_MoveSpeed : 0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
            }
            cachedFacialAnimations.SetToDefault();
            cachedGUI.cachedLeftButton.enabled = true;
            cachedGUI.cachedRightButton.enabled = true;
            cachedGUI.cachedJumpButton.enabled = true;
            m_IsHurt = false;
        }
    }

    /// <summary>
    /// Callback given with the Land animation; when Land ends with him still grounded he resumes
    /// the looping run or goes idle.
    /// </summary>
    public void AnimationComplete(BaseCharacterQueuedAnimation animation)
    {
        if (animation.animation == LandAnimation && !m_IsJumping && !m_IsFalling)
        {
            if (m_IsRunning)
            {
                m_IsIdle = false;
                cachedCharacter.PlayAnimation(RunAnimation, null, 0f, 0.1f, -1, null);
            }
            else
            {
                Idle();
            }

        }
    }

    private void Idle()
    {
        // Idle plays only from a settled state, and m_IsIdle stays true until another animation
        // clears it, so repeated calls do not restart the loop.
        if (!m_IsJumping && !m_WillJump && !m_IsFalling && !m_IsIdle && !m_IsHurt)
        {
            m_IsIdle = true;
            cachedCharacter.PlayAnimation(IdleAnimation, null, 0, 0.1f, -1, null);
        }
    }

    /// <summary>
    /// Called on an arrow press, and on a release while the other arrow is held; ignored while
    /// paused.
    /// </summary>
    private void Run(bool runningRight)
    {
        if (m_IsPaused)
        {
            return;
        }
        // Facing flips only when the requested direction differs from the sign of m_MoveSpeed, and
        // m_NextDirIsRight changes only here, so while hurt the old direction is kept.
        if (runningRight && m_MoveSpeed < 0 && !m_IsHurt)
        {
            cachedTransform.localScale = new Vector3(Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
            m_NextDirIsRight = runningRight;
        }
        else if (!runningRight && m_MoveSpeed > 0 && !m_IsHurt)
        {
            cachedTransform.localScale = new Vector3(-Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
            m_NextDirIsRight = runningRight;
        }

        // Both branches set the run animation and velocity alike; the second also marks him as
        // running.
        if (m_IsRunning)
        {
            if (!m_IsJumping && !m_WillJump && !m_IsFalling && !m_IsHurt && currentAnimation != RunAnimation)
            {
                m_IsIdle = false;
                cachedCharacter.PlayAnimation(RunAnimation, null, 0, 0.1f, -1, null);
            }
            // Speed magnitude stays 800, only its sign follows the facing; while hurt no velocity
            // is applied, so the knockback drift is kept.
            m_MoveSpeed = (m_NextDirIsRight) ? Mathf.Abs(m_MoveSpeed) : -Mathf.Abs(m_MoveSpeed);
            
            if (!m_IsHurt) {
                if (m_MovingRichie)
                {
                    cachedRigidbody.velocity = new Vector3(m_MoveSpeed, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                }
                else
                {
                    rigidBodyToMove.velocity = new Vector3(-m_MoveSpeed, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                }
            }
        }
        else
        {
            if (!m_IsJumping && !m_WillJump && !m_IsFalling && !m_IsHurt && currentAnimation != RunAnimation)
            {
                m_IsIdle = false;
                cachedCharacter.PlayAnimation(RunAnimation, null, 0, 0.1f, -1, null);
            }
            m_IsRunning = true;
            m_MoveSpeed = (m_NextDirIsRight) ? Mathf.Abs(m_MoveSpeed) : -Mathf.Abs(m_MoveSpeed);
            if (!m_IsHurt)
            {
                if (m_MovingRichie)
                {
                    cachedRigidbody.velocity = new Vector3(m_MoveSpeed, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                }
                else
                {
                    rigidBodyToMove.velocity = new Vector3(-m_MoveSpeed, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                }
            }
        }
    }

    /// <summary>
    /// Ignored while paused or already airborne; picks the animation and sound, 20 percent trick
    /// when running, and starts coJump.
    /// </summary>
    private void Jump()
    {
        if (m_IsPaused)
        {
            return;
        }
        if (!m_IsJumping && !m_IsFalling) {
            if (m_IsRunning) {
                if (Random.Range(0, 10) >= 8)
                {
                    m_IsIdle = false;
                    cachedCharacter.PlayAnimation(TrickJumpAnimation, null); // TRICK

                    if (SoundManager.Current)
                    {
                        SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump2"));
                    }
                }
                else
                {
                    m_IsIdle = false;
                    cachedCharacter.PlayAnimation(JumpAnimation, null);

                    if (SoundManager.Current)
                    {
                        SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
                    }
                }
            }
            else{
                m_IsIdle = false;
                cachedCharacter.PlayAnimation(JumpAnimation, null);
                
                if (SoundManager.Current)
                {
                    SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
                }
            }
            
            StartCoroutine(coJump(false));
        }
    }
    
    /// <summary>
    /// Shared by normal jumps and enemy bounces; a bounce during a jump first cancels the jump in
    /// progress, then starts a new rise.
    /// </summary>
    private IEnumerator coJump(bool isBounce){
        // Holds off Idle and Run animations until the new rise has begun.
        m_WillJump = true;
        // A jump already rising sees m_IsJumping false and breaks out of its loop; two
        // end-of-frame waits give it time to stop before the flags are set again.
        if (m_IsJumping)
        {
            m_IsJumping = false;
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            m_IsFalling = false;
        }

        // During a fall no cancelling is needed: setting m_IsJumping below makes coPerformFall
        // break and skip its landing code.
        if (isBounce)
        {
            m_BounceCount++;
            if (SoundManager.Current)
            {
                SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
            }
        }
        // Leaving any platform: the fall after this jump aims at the lowest floor unless
        // OnTriggerStay finds a platform.
        m_IsJumping = true;
        m_Ground = null;
        m_GroundTrans = null;
        m_GroundSize = Vector2.zero;
        m_LandYPos = -m_AbsoluteGround;
        
        // Bounces start at 1600 × (0.75 - count/10): 1040 for the first, 880 for the second, and
        // from the eighth on the result is negative and clamped to 0.
        m_CurrYVel = isBounce ? m_JumpVelocity * (0.75f - (m_BounceCount / 10f)) : m_JumpVelocity;
        m_CurrYVel = m_CurrYVel < 0 ? 0 : m_CurrYVel;
        
        // Leaving the floor, so FixedUpdate and OnTriggerStay stop returning early on
        // m_OnAbsGround.
        m_OnAbsGround = false;
        
        rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, -m_CurrYVel, rigidBodyToMove.velocity.z);
        
        m_WillJump = false;
        // Rising phase; a full jump of 1600 lasts about 48 frames at 60 fps.
        while (m_CurrYVel > 0 && this.enabled)
        {
            while (m_IsPaused)
            {
                yield return 0;
            }
            if (m_CurrYVel - m_FallVelocity / (1f / Time.deltaTime) < 0)
            {
                m_CurrYVel = 0f;
            } else {
                m_CurrYVel -= m_FallVelocity / (1f / Time.deltaTime);
            }
            rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, -m_CurrYVel, rigidBodyToMove.velocity.z);

            // Cancelled by a newer coJump.
            if (!m_IsJumping)
            {
                break;
            }
            yield return 0;
        }
        
        // Top reached without being cancelled: switch to falling.
        if (m_IsJumping && this.enabled)
        {
            m_IsIdle = false;
            cachedCharacter.PlayAnimation(FallAnimation, null);

            StartCoroutine(coPerformFall());
        }
    }

	/// <summary>
	/// Retargets the current fall to the lowest floor.
	/// </summary>
	public void SetLandYToGround()
	{
	    m_LandYPos = -m_AbsoluteGround;
	}

    /// <summary>
    /// Falls until the tile map reaches m_LandYPos. A solid floor ends with a landing; over a pit
    /// his own body keeps falling until a platform catches him or he drops below -1100, which ends
    /// the game.
    /// </summary>
    public IEnumerator coPerformFall()
    {
        // Starting from the ground, as after walking off an edge, the fall begins at full fall
        // speed; after a jump it continues from m_CurrYVel.
        if(!m_IsJumping && !m_IsFalling)
        {
            m_CurrYVel = -m_FallVelocity;
        }
        m_IsJumping = false;
        m_IsFalling = true;
        
        // Cells y rises toward m_LandYPos as he falls, because the world moves up.
        while (transformToMove.localPosition.y < m_LandYPos && this.enabled)
        {
	        while (m_IsPaused)
	        {
	            yield return 0;
	        }

            // Fall speed is capped at 1.4 × m_FallVelocity, 2800 units per second.
            if (m_CurrYVel - m_FallVelocity / (1f / Time.deltaTime) < -(m_FallVelocity * 1.4f))
            {
                m_CurrYVel = -(m_FallVelocity * 1.4f);
            } else {
                m_CurrYVel -= m_FallVelocity / (1f / Time.deltaTime);
            }
            
			// A step that would take the cells above 0 retargets the fall to the lowest floor and
			// ends the loop.
			if (transformToMove.localPosition.y - m_CurrYVel * Time.deltaTime > 0)
			{
				m_LandYPos = -m_AbsoluteGround;
                Debug.Log("BLA");
				break;
			}
			
            
            rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, -m_CurrYVel, rigidBodyToMove.velocity.z);

            // A new jump, such as an enemy bounce, takes over.
            if (m_IsJumping)
            {
                break;
            }
            yield return 0;
        }
        
        if (this.enabled) {
            // Pit case: the target is the lowest floor but it is not solid.
            if (!m_IsJumping && m_LandYPos == -m_AbsoluteGround && !collideWithAbsoluteGround)
            {
                // The tile map stops at the target and his own body carries on with the current
                // speed; Y is unfrozen, and X too if he moves himself.
                transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
                rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0, rigidBodyToMove.velocity.z);
                if (m_MovingRichie)
                {
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ);
                }
                else
                {
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX);
                }
                cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, m_CurrYVel, cachedRigidbody.velocity.z);
                // Makes FixedUpdate measure his body's motion for the raycast check.
                m_RichieFalling = true; 
                m_PreviousPos = cachedRigidbody.position;
                while (this.enabled)
                {
                    while (m_IsPaused)
                    {
                        yield return 0;
                    }
                    // OnTriggerStay caught him on a platform: refreeze, put him back at his
                    // resting y and return tracking to the tile map.
                    if (!m_IsFalling)
                    {
                        if (m_MovingRichie)
                        {
                            cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY);
                        }
                        else
                        {
                            cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
                        }
                        cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, 0, cachedRigidbody.velocity.z);
                        cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, m_RichieStartY, cachedTransform.localPosition.z);
                        m_RichieFalling = false;
                        m_PreviousPos = rigidBodyToMove.position;
                        break;
                    }
                    // Below -1100 he is lost: game over, body frozen, and the component disabled,
                    // which ends this loop.
                    if(cachedTransform.localPosition.y < -1100f){
                        cachedGUI.ShowGameOver();
                        cachedRigidbody.constraints = (RigidbodyConstraints.FreezeAll);
                        cachedRigidbody.velocity = Vector3.zero;
                        this.enabled = false;
                        if (SoundManager.Current)
                        {
                            SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieDead"));
                        }
                    }
                    yield return 0;
                }
            }
            // Fall ended at the target: snap the cells to it and stop vertical motion.
            if (!m_IsJumping && m_IsFalling)
            {
                transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
                m_CurrYVel = 0f;
                rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0, rigidBodyToMove.velocity.z);
				// Only a solid lowest-floor target plays the landing and clears the airborne state
				// here.
				if (cachedTileMap.isGroundCollidable && m_LandYPos == -m_AbsoluteGround)
				{
	                // An edge stop in mid-air queues idle after Land; otherwise AnimationComplete
	                // picks run or idle.
	                if (m_IdleOnLand)
	                {
	                    m_IdleOnLand = false;
	                    m_IsIdle = false;
	                    cachedCharacter.PlayAnimation(LandAnimation, null, 0, 0.1f, 0, new BaseCharacterQueuedAnimation(IdleAnimation, null, 0f, 0.1f, -1, null));
	                } else {
	                    m_IsIdle = false;
	                    cachedCharacter.PlayAnimation(LandAnimation, AnimationComplete, 0, 0.1f, 0, null);
	                }
	                m_IsJumping = false;
	                m_IsFalling = false;
                    m_Ground = null;
                    m_GroundTrans = null;
                    m_GroundSize = Vector2.zero;
                    m_OnAbsGround = true;
				}
            }
        }
    }
    
    private void JumpPressed(tk2dButton sender)
    {
        Jump();
    }

    private void LeftDown(tk2dButton sender)
    {

        Run(false);
    }

    private void LeftUp(tk2dButton sender)
    {
        // Release: if the right arrow is still held he turns and runs right, otherwise horizontal
        // motion stops on whichever body moves.
        if (cachedGUI.cachedRightButton.buttonDown) 
        {
            Run(true);
        } else {
            m_IsRunning = false;
            if (m_MovingRichie)
            {
                cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
            }
            else
            {
                rigidBodyToMove.velocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
            }
            // While paused the bodies are already stopped, so the saved velocities get zero x and
            // Resume does not restart the run.
            if(m_IsPaused){
                m_OldToMoveVelocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                m_OldCachedBodyVelocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
            }
            Idle();
        }
    }

    private void RightDown(tk2dButton sender){

        Run(true);
    }

    private void RightUp(tk2dButton sender)
    {
        // Mirror of LeftUp for the right arrow.
        if (cachedGUI.cachedLeftButton.buttonDown)
        {
            Run(false);
        } else {
			m_IsRunning = false;
			
            if (m_MovingRichie)
            {
                cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
            }
            else
            {
                rigidBodyToMove.velocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
            }
            if(m_IsPaused){
                m_OldToMoveVelocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                m_OldCachedBodyVelocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
            }
            Idle();
        }
    }

    /// <summary>
    /// Each frame: moves horizontal motion between the tile map and his body at the map's ends,
    /// stops him at the outer limits (the right one ends the level) and updates the shadow.
    /// </summary>
    private void Update() {
        // World scrolling: test whether the next half frame brings the map's edge onto the screen,
        // e.g. speed -800 at 60 fps adds about -6.7.
        if (m_IsRunning && !m_MovingRichie)
        {
            if (m_MoveSpeed < 0 && cachedTileMap.isAtMinColumn)
            {
                float tileMapLeft = transformToMove.position.x - cachedTileMap.cachedColumnWidth;
                if (tileMapLeft + (m_MoveSpeed / (2f / Time.deltaTime)) >= -cachedScreenWidth)
                {
                    m_MovingRichie = true;
                    cachedRigidbody.velocity = new Vector3(-rigidBodyToMove.velocity.x, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                    rigidBodyToMove.velocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                    // The snap puts the map's left edge (cells x minus one column) exactly on the
                    // screen's left edge before he starts moving himself.
                    transformToMove.position = new Vector3(-cachedScreenWidth + cachedTileMap.cachedColumnWidth, transformToMove.position.y, transformToMove.position.z);
                    rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX);
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY);
                }
            }
            else if (m_MoveSpeed > 0 && cachedTileMap.isAtMaxColumn)
            {
                float tileMapLeft = transformToMove.position.x - cachedTileMap.cachedColumnWidth;
                if (tileMapLeft + cachedTileMap.cachedFullWidth - (m_MoveSpeed / (2f / Time.deltaTime)) <= cachedScreenWidth)
                {
                    m_MovingRichie = true;
                    cachedRigidbody.velocity = new Vector3(-rigidBodyToMove.velocity.x, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                    rigidBodyToMove.velocity = new Vector3(0, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                    // Mirror case: the map's right edge is placed on the screen's right edge.
                    transformToMove.position = new Vector3(cachedScreenWidth - cachedTileMap.cachedFullWidth + cachedTileMap.cachedColumnWidth, transformToMove.position.y, transformToMove.position.z);
                    rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX);
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY);
                }
            }
        } else if(m_IsRunning) {

			// Moving himself: the outer limits are fixed at x -1024 and 1024.
			if (cachedTileMap.isAtMinColumn)
            {
				if (m_MoveSpeed < 0)
                {
                    // Stopping at the left limit: velocity zero, idle now or after landing, and
                    // pinned at -1024.
                    if (cachedTransform.position.x - m_MoveSpeed / (1f / Time.deltaTime) - m_CharWidth <= -1024)
                    {
                        cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);

						if (m_IsJumping || m_IsFalling)
						{
                        	m_IdleOnLand = true;
						} else {
							Idle();
						}
                        cachedTransform.position = new Vector3(-1024, cachedTransform.position.y, cachedTransform.position.z);
                    }
                }
                else if (cachedTransform.position.x + m_MoveSpeed / (1f / Time.deltaTime) >= 0)
                {
                    // Heading back to the centre: past x 0 he is pinned there, frozen on all axes,
                    // and the tile map scrolls again.
                    cachedTransform.position = new Vector3(0, cachedTransform.position.y, cachedTransform.position.z);
                    m_MovingRichie = false;
                    rigidBodyToMove.velocity = new Vector3(-cachedRigidbody.velocity.x, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                    cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                    rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ);
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
                }
            }
            else if(cachedTileMap.isAtMaxColumn)
            {
				if(m_MoveSpeed > 0)
                {
                    // At the right limit the stop also ends the level.
                    if (cachedTransform.position.x + m_MoveSpeed / (1f / Time.deltaTime) + m_CharWidth >= 1024)
                    {
                        cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);

						if (m_IsJumping || m_IsFalling)
						{
							m_IdleOnLand = true;
						} else {
							Idle();
						}
                        cachedTransform.position = new Vector3(1024, cachedTransform.position.y, cachedTransform.position.z);
                        End(); // reached the map's right end: the level is done
                        cachedGUI.ShowWellDone();
                    }
                }
                else if (cachedTransform.position.x - m_MoveSpeed / (1f / Time.deltaTime) <= 0)
                {
                    cachedTransform.position = new Vector3(0, cachedTransform.position.y, cachedTransform.position.z);
                    m_MovingRichie = false;
                    rigidBodyToMove.velocity = new Vector3(-cachedRigidbody.velocity.x, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
                    cachedRigidbody.velocity = new Vector3(0, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
                    rigidBodyToMove.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ);
                    cachedRigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
                }
            }
        }
        
        if (cachedShadow)
        {
            cachedShadow.cachedTransform.position = new Vector3(cachedTransform.position.x, cachedShadow.cachedTransform.position.y, cachedShadow.cachedTransform.position.z);
            // Shadow shrinks with his height above it: full size up to 135, gone at 535 and above,
            // e.g. 335 gives 0.5.
            float val = Mathf.Clamp01(1f - ((cachedTransform.position.y - cachedShadow.cachedTransform.position.y - 135f) / 400f));
            cachedShadow.cachedTransform.localScale = new Vector3(val, val, val);
        }
    }

    /// <summary>
    /// Physics step: catches fast falls with a raycast, then uses the ground counter to notice him
    /// walking off a platform; standing on a solid floor needs neither.
    /// </summary>
    private void FixedUpdate()
    {
        //Critical Bug Prevention..
        if (cachedTileMap.isGroundCollidable && m_OnAbsGround)
        {
            return;
        }
        // While falling with no ground, a step longer than about 44.7 units (its square above
        // 2000) may have skipped a platform's trigger, so a ray twice that length is cast down and
        // any hit goes through the normal landing test.
        if (m_Ground == null && m_IsFalling)
        {
            Vector3 currentPos = m_RichieFalling ? cachedRigidbody.position : rigidBodyToMove.position;
            Vector3 difference = currentPos - m_PreviousPos;
            float distSq = difference.sqrMagnitude;
            if (distSq > m_FallVelocity)
            {
                float travelledDist = Mathf.Sqrt(distSq);
                RaycastHit hitInfo;
                if (Physics.Raycast(new Vector3(cachedTransform.position.x, cachedTransform.position.y, 0f), new Vector3(0, -1, 0), out hitInfo, travelledDist * 2f, m_LayerMask))
                {
                    OnTriggerStay(hitInfo.collider);
                }
            }
        }
        // Tracks his own body during a pit fall, the tile map's otherwise.
        m_PreviousPos = m_RichieFalling ? cachedRigidbody.position : rigidBodyToMove.position;

        // Grounded only: the counter rises each step and OnTriggerStay sets it back to 0 while he
        // still touches his ground, so 2 means two steps without contact.
        if (!m_IsJumping && !m_IsFalling)
        {
            if (m_NeedsToCheckGround == 2)
            {
                // No platform recorded: start a fall toward the lowest floor.
                if (m_Ground == null)
				{
					if (!cachedTileMap.isGroundCollidable || (cachedTileMap.isGroundCollidable && m_OnAbsGround))
					{
	                    //Walked off a edge
	                    m_Ground = null;
	                    m_GroundSprite = null;
	                    m_GroundTrans = null;
	                    m_GroundSize = Vector2.zero;
	                    m_LandYPos = -m_AbsoluteGround;
	                    m_IsIdle = false;
	                    cachedCharacter.PlayAnimation(FallAnimation, null);
	                    StartCoroutine(coPerformFall());
					}
                }

                if (m_Ground != null)
                {
                    // His centre zone (30 either side) has passed the platform's edge in the
                    // direction he faces: the platform is dropped, and he falls only if its sprite
                    // was visible.
                    if (m_GroundTrans.position.x > cachedTransform.position.x + m_CharWidth / 5 && !m_NextDirIsRight || m_GroundTrans.position.x + m_GroundSize.x < cachedTransform.position.x - (m_CharWidth / 5) && m_NextDirIsRight){
                        bool wasVisible = m_GroundSprite.cachedRenderer.enabled;
                        m_Ground = null;
                        m_GroundSprite = null;
                        m_GroundTrans = null;
                        m_GroundSize = Vector2.zero;
                        m_LandYPos = -m_AbsoluteGround;
                        
                        if (wasVisible)
                        {
                            m_IsIdle = false;
                            cachedCharacter.PlayAnimation(FallAnimation, null);
                            StartCoroutine(coPerformFall());
                        }
                    }
                }

                // Reset, then the increment below makes it 1.
                m_NeedsToCheckGround = 0;
            }
            else if (m_NeedsToCheckGround == 4)
            {
                // Value 4 comes from the hidden-platform check in OnTriggerStay; it acts only when
                // the platform reference is gone but its transform remains.
                if (m_Ground == null && m_GroundTrans != null)
                {

					//Walked off a edge
					if (m_MovingRichie)
					{
						// Pushes him half a width off the platform's edge, or shifts the cells' x
						// by the mirrored offset when the world moves, then falls toward the
						// lowest floor.
						m_BounceDistX = m_GroundTrans.position.x > cachedTransform.position.x + m_CharWidth / 5 ? m_GroundTrans.position.x + m_CharWidth / 2 : m_GroundTrans.position.x + m_GroundSize.x - m_CharWidth / 2;

						cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x - m_BounceDistX, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
					}
					else
					{
						m_BounceDistX = m_GroundTrans.position.x > cachedTransform.position.x + m_CharWidth / 5 ? m_GroundTrans.position.x - m_CharWidth / 2 : m_GroundTrans.position.x + m_GroundSize.x + m_CharWidth / 2;

						cachedTileMap.cachedCells.localPosition = new Vector3(cachedTileMap.cachedCells.localPosition.x + m_BounceDistX, cachedTileMap.cachedCells.localPosition.y, cachedTileMap.cachedCells.localPosition.z);
					}
					
					m_LandYPos = -m_AbsoluteGround;
					m_Ground = null;
					m_GroundTrans = null;
					m_GroundSize = Vector2.zero;
					
					m_IsIdle = false;
					cachedCharacter.PlayAnimation(FallAnimation, null);
                    StartCoroutine(coPerformFall());
                }
                m_NeedsToCheckGround = 0;
            }
            
            // Counts one more step without ground contact.
            m_NeedsToCheckGround++;
        }
    }


    /// <summary>
    /// Netherlands uses the Holland costume; any level not listed keeps the current costume.
    /// </summary>
    public void SetCostumeForLevel(Level level){
        switch(level){
            case Level.China:
                SetCostume(Costume.China);
                break;
            case Level.France:
                SetCostume(Costume.France);
                break;
            case Level.Germany:
                SetCostume(Costume.Germany);
                break;
            case Level.Netherlands:
                SetCostume(Costume.Holland);
                break;
            case Level.UK:
                SetCostume(Costume.UK);
                break;
            case Level.USA:
                SetCostume(Costume.USA);
                break;
        }
    }
    /// <summary>
    /// None hides shirt and hat; any other costume shows both with sprites named after it, looked
    /// up once and cached.
    /// </summary>
    public void SetCostume(Costume costume){
        if(costume == Costume.None){
            cachedCharacter.cachedParts[(int)RichiePart.Shirt].cachedRenderer.enabled = false; //shirt (body)
            cachedCharacter.cachedParts[(int)RichiePart.Hat].cachedRenderer.enabled = false; //hat
        } else {
            // First use of a costume looks its ids up by name, "-BODY" on the shirt sprite and
            // "-HAT" on the hat sprite.
            if(m_CostumeData[(int)costume] == null){
                string nameString = string.Empty; 
                switch(costume){
                    case Costume.Belgium:
                        nameString = "BELGIUM";
                        break;
                    case Costume.Brazil:
                        nameString = "BRAZIL";
                        break;
                    case Costume.China:
                        nameString = "CHINA";
                        break;
                    case Costume.Russia:
                        nameString = "CZECH";
                        break;
                    case Costume.Finland:
                        nameString = "FINLAND";
                        break;
                    case Costume.France:
                        nameString = "FRENCH";
                        break;
                    case Costume.Germany:
                        nameString = "GERMAN";
                        break;
                    case Costume.Japan:
                        nameString = "JAPAN";
                        break;
                    case Costume.Holland:
                        nameString = "NETHERLANDS";
                        break;
                    case Costume.SouthAfrica:
                        nameString = "SOUTH-AFRICA";
                        break;
                    case Costume.SouthKorea:
                        nameString = "SOUTH-KOREA";
                        break;
                    case Costume.Spain:
                        nameString = "SPAIN";
                        break;
                    case Costume.Sweden:
                        nameString = "SWEDEN";
                        break;
                    case Costume.Switzerland:
                        nameString = "SWITZERLAND";
                        break;
                    case Costume.Taiwan:
                        nameString = "TAIWAN";
                        break;
                    case Costume.UK:
                        nameString = "UK";
                        break;
                    case Costume.Ukraine:
                        nameString = "UKRAINE";
                        break;
                    case Costume.USA:
                        nameString = "USA";
                        break;
                }
                m_CostumeData[(int)costume] = new CostumeData(cachedCharacter.cachedParts[(int)RichiePart.Shirt].cachedSprite.GetSpriteIdByName(nameString + "-BODY"), cachedCharacter.cachedParts[(int)RichiePart.Hat].cachedSprite.GetSpriteIdByName(nameString + "-HAT"));
            }
            // Sets both sprite ids, then turns both renderers on, undoing a None costume.
            cachedCharacter.cachedParts[(int)RichiePart.Shirt].cachedSprite.spriteId = m_CostumeData[(int)costume].shirtID;
            cachedCharacter.cachedParts[(int)RichiePart.Shirt].cachedRenderer.enabled = true;
            cachedCharacter.cachedParts[(int)RichiePart.Hat].cachedSprite.spriteId = m_CostumeData[(int)costume].hatID;
            cachedCharacter.cachedParts[(int)RichiePart.Hat].cachedRenderer.enabled = true;
        }
    }
}
