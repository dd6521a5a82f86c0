/*
 * Turns mouse-button drags inside a rectangular area into scrolling. It either moves this object's
 * transform or, when dontScrollTransform is set, only adds up scrolledAmount for other code to
 * read. Update starts the coHandleScroll coroutine when a press lands inside the BoxCollider's
 * box. The coroutine follows the drag frame by frame, then glides to a resting point worked out by
 * CalculateFinalPositionFromVelocity, rounded to whole units or paging steps and clamped to
 * minScrollVals and maxScrollVals. Whenever the transform moves, the collider center gets the
 * opposite offset so the touch area keeps its place, and the four events report touch, release,
 * per-step scrolling and completion.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class tk2dScrollView : tk2dGuiElement
{
	/// <summary> Cached collider reference to avoid calling GetComponent<Collider> everytime it is needed </summary>
	private BoxCollider m_Collider;

	public delegate void ScrollViewHandlerDelegate(tk2dScrollView sender);
	/// <summary>
	/// Fires either on every frame of movement or, when triggerScrollDistance is nonzero, only when
	/// UpdateScrollEvent finds the view has moved that far since it last fired.
	/// </summary>
	public event ScrollViewHandlerDelegate ScrollViewAutoFireEvent;
	public event ScrollViewHandlerDelegate ScrollViewTouchedEvent;
	public event ScrollViewHandlerDelegate ScrollViewReleasedEvent;
	public event ScrollViewHandlerDelegate ScrollViewScrollingCompleteEvent;
	
	#region Public Vars
	/// <summary> Allow/Disable horizontal scroll </summary>
	public bool horizontalScroll;
	/// <summary> Allow/Disable vertical scroll </summary>
	public bool verticalScroll;
	/// <summary> Allow/Disable actually scrolling </summary>
	public bool dontScrollTransform = false;
	/// <summary> Allow/Disable whether or not to limit scrolling by bounds </summary>
	public bool ignoreScrollBounds;
	/// <summary> Inverts the horizontal direction in which the elements scroll </summary>
	public bool invertX;
	/// <summary> Inverts the vertical direction in which the elements scroll </summary>
	public bool invertY;
	/// <summary> Returns the last direction which was scrolled </summary>
	[HideInInspector] public Direction lastDirection;
	
	/// <summary> The initial position of the collider for the scroll area </summary>
	private Vector3 m_ColliderInitialPos = Vector3.zero;
	/// <summary> The position used in dev for gizmo display and not to mix up the collider </summary>
	public Vector2 position = Vector2.zero;
	/// <summary> Compared with position in devs</summary>
	private Vector2 oldPosition = Vector2.zero;
	/// <summary> Dev variable which is used in the gizmo display to visualize the size</summary>
	public Vector2 size = Vector2.zero;
	/// <summary> Compared with size in devs</summary>
	private Vector2 oldSize = Vector2.zero;
	/// <summary> Amount of viewport scrolled, used when dontScrollTransform is true </summary>
	[HideInInspector] public Vector3 scrolledAmount = Vector3.zero;
	/// <summary> Minimum position the viewport can scroll to </summary>
	public Vector2 minScrollVals = Vector2.zero;
	/// <summary> Maximum position the viewport can scroll to </summary>
	public Vector2 maxScrollVals = Vector2.zero;
	/// <summary> Paging values used to limit the allowed positions for the scroll area</summary>
	public Vector2 pagingVals = Vector2.zero;
	/// <summary> The distance you'd like to pass before triggering OnScroll</summary>
	public Vector2 triggerScrollDistance = Vector2.zero;
	/// <summary> Stores the last position in which the event was triggered</summary>
	private Vector2 lastTriggerPos = Vector2.zero;
	/// <summary> Determines the deceleration factor of scrolling </summary>
	private float m_Deceleration = 4000.0f;
	
	/// <summary> Returns true if the view is currently scrolling </summary>
	[HideInInspector] public bool isScrolling = false;
	#endregion
	
	/// <summary>
	/// Makes sure a BoxCollider exists, makes it a trigger and disables it, so hits are tested only
	/// by the hand-built Bounds check in Update. The starting center becomes the origin that every
	/// later collider offset is computed from.
	/// </summary>
	void Awake()
	{
		if(!cachedCollider)
		{
			gameObject.AddComponent<BoxCollider>();
			// Update's Bounds test uses the center's z as the box depth, so a new collider starts
			// at the camera's z, where mouse points converted with a zero screen depth lie.
			cachedCollider.center = new Vector3(0, 0, cachedCamera.transform.position.z);
		}
		cachedCollider.isTrigger = true;
		cachedCollider.enabled = false;
		// Reads m_Collider directly, which works because the cachedCollider getter calls above
		// have already filled it.
		m_ColliderInitialPos = m_Collider.center;
	}
	
	/// <summary>
	/// Jumps without animation. With dontScrollTransform it only overwrites scrolledAmount.
	/// Otherwise it sets the world position and moves the collider center by the negated offset on
	/// each scrolling axis, so position plus center, as Update tests it, stays at the initial
	/// center.
	/// </summary>
	public void SetPosition(Vector3 newPosition)
	{
		if(!dontScrollTransform)
		{
			cachedTransform.position = newPosition;
			m_Collider.center = new Vector3(m_ColliderInitialPos.x + (horizontalScroll ? -newPosition.x : 0.0f), m_ColliderInitialPos.y + (verticalScroll ? -newPosition.y : 0.0f), m_Collider.center.z);
		}else
		{
			scrolledAmount = newPosition;
		}
	}
	
	/// <summary>
	/// Update starts this only while isScrolling is false, and it sets the flag at once, so Update
	/// won't start another until this one has stopped.
	/// </summary>
	IEnumerator coHandleScroll()
	{
		isScrolling = true;
		float velocityX = 0.0f;
		float velocityY = 0.0f;
		// Each pass is one drag followed by one glide. A new press during the glide breaks it off,
		// and because isScrolling stays true, the next pass resumes dragging inside this same
		// coroutine.
		while(isScrolling)
		{
			// Makes ScrollViewTouchedEvent fire once per drag, on its first frame.
			bool reset = true;
			Vector2 lastInput = Input.mousePosition;
			while(Input.GetMouseButton(0))
			{
				if(reset)
				{
					reset = false;
					if(ScrollViewTouchedEvent != null) { ScrollViewTouchedEvent(this); }
				}				
				float displacementX = Input.mousePosition.x - lastInput.x;
				float displacementY = Input.mousePosition.y - lastInput.y;
				// Velocity is pointer movement in screen pixels per second, so multiplying by
				// deltaTime below gives the displacement back. Content moves one unit per pixel
				// dragged: 12 pixels right moves it 12 units right, or 12 left with invertX.
				velocityX = (displacementX / Time.deltaTime) * (invertX ? -1.0f : 1.0f);
				velocityY = (displacementY / Time.deltaTime) * (invertY ? -1.0f : 1.0f);
				
				if(ignoreScrollBounds)
				{
					if(!dontScrollTransform)
					{
						cachedTransform.position += new Vector3(horizontalScroll ? (velocityX * Time.deltaTime) : 0.0f, verticalScroll ? (velocityY * Time.deltaTime) : 0, 0);
						m_Collider.center -= new Vector3(horizontalScroll ? (velocityX * Time.deltaTime) : 0.0f, verticalScroll ? (velocityY * Time.deltaTime) : 0, 0);
					}else
					{
						scrolledAmount += new Vector3(horizontalScroll ? velocityX * Time.deltaTime : 0.0f, verticalScroll ? velocityY * Time.deltaTime : 0.0f, 0.0f);
					}
					
					// With a trigger distance the auto-fire event is throttled through
					// UpdateScrollEvent; without one it fires on every frame of movement.
					if(triggerScrollDistance != Vector2.zero) { UpdateScrollEvent(); }
					else if(ScrollViewAutoFireEvent != null) { ScrollViewAutoFireEvent(this); }
				}
				else
				{
					// If this frame's step would reach or pass a limit, the axis is snapped to
					// that limit and its velocity zeroed, so the shared step below adds nothing on
					// that axis. For example, with max 0, x at -5 and a step of 8, -5 + 8 = 3 ≥ 0,
					// so x becomes 0.
					if(horizontalScroll)
					{
						if(!dontScrollTransform)
						{
							if ((cachedTransform.localPosition.x + (velocityX * Time.deltaTime)) >= maxScrollVals.x) 
							{ 
								velocityX = 0;
								cachedTransform.localPosition = new Vector3(maxScrollVals.x, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
								// Writes the center as the initial center minus the limit, the
								// same negated-offset rule used wherever the transform moves.
								m_Collider.center = new Vector3(m_ColliderInitialPos.x - maxScrollVals.x, m_Collider.center.y, m_Collider.center.z);
							}
							else if ((cachedTransform.localPosition.x + (velocityX * Time.deltaTime)) <= minScrollVals.x) 
							{ 
								velocityX = 0;
								cachedTransform.localPosition = new Vector3(minScrollVals.x, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
								m_Collider.center = new Vector3(m_ColliderInitialPos.x - minScrollVals.x, m_Collider.center.y, m_Collider.center.z);
							}
						}else
						{
							if ((scrolledAmount.x + (velocityX * Time.deltaTime)) >= maxScrollVals.x) 
							{
								velocityX = 0;
								scrolledAmount = new Vector3(maxScrollVals.x, scrolledAmount.y, scrolledAmount.z);
							}
							else if ((scrolledAmount.x + (velocityX * Time.deltaTime)) <= minScrollVals.x) 
							{ 
								velocityX = 0;
								scrolledAmount = new Vector3(minScrollVals.x, scrolledAmount.y, scrolledAmount.z);
							}
						}
					}
					
					if(verticalScroll)
					{
						if(!dontScrollTransform)
						{
							if ((cachedTransform.localPosition.y + (velocityY * Time.deltaTime)) >= maxScrollVals.y) 
							{ 
								velocityY = 0;
								cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, maxScrollVals.y, cachedTransform.localPosition.z);
								m_Collider.center = new Vector3(m_Collider.center.x, m_ColliderInitialPos.y - maxScrollVals.y, m_Collider.center.z);
							}
							else if ((cachedTransform.localPosition.y + (velocityY * Time.deltaTime)) <= minScrollVals.y) 
							{ 
								velocityY = 0;
								cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, minScrollVals.y, cachedTransform.localPosition.z);
								m_Collider.center = new Vector3(m_Collider.center.x, m_ColliderInitialPos.y - minScrollVals.y, m_Collider.center.z);
							}
						}else
						{
							if ((scrolledAmount.y + (velocityY * Time.deltaTime)) >= maxScrollVals.y) 
							{
								velocityY = 0;
								scrolledAmount = new Vector3(scrolledAmount.x, maxScrollVals.y, scrolledAmount.z);
							}
							else if ((scrolledAmount.y + (velocityY * Time.deltaTime)) <= minScrollVals.y) 
							{ 
								velocityY = 0;
								scrolledAmount = new Vector3(scrolledAmount.x, minScrollVals.y, scrolledAmount.z);
							}
						}
					}
					
					
					
					if(!dontScrollTransform)
					{
						cachedTransform.localPosition += new Vector3(horizontalScroll ? (velocityX * Time.deltaTime) : 0.0f, verticalScroll ? (velocityY * Time.deltaTime) : 0, 0);
						m_Collider.center -= new Vector3(horizontalScroll ? (velocityX * Time.deltaTime) : 0.0f, verticalScroll ? (velocityY * Time.deltaTime) : 0, 0);
					}else
					{
						scrolledAmount += new Vector3(horizontalScroll ? velocityX * Time.deltaTime : 0.0f, verticalScroll ? velocityY * Time.deltaTime : 0.0f, 0.0f);
					}
					
					if(triggerScrollDistance != Vector2.zero) { UpdateScrollEvent(); }
					else if(ScrollViewAutoFireEvent != null) { ScrollViewAutoFireEvent(this); }
				}
				// Taking the new pointer position means the next frame's displacement measures
				// only that frame's movement.
				if(lastInput != new Vector2(Input.mousePosition.x, Input.mousePosition.y))
				{
					lastInput = Input.mousePosition;
				}
				yield return 0;
			}
			
			if(ScrollViewReleasedEvent != null) { ScrollViewReleasedEvent(this); }
			
			// Records the sign of the last drag velocity for the stop test after the glide.
			bool scrollingRight = velocityX > 0;
			bool scrollingUp = velocityY > 0;
			
			// Scales m_Deceleration by this frame's deltaTime; CalculateFinalPositionFromVelocity
			// divides it back out, so the glide always decelerates at m_Deceleration.
			float change = m_Deceleration * Time.deltaTime;
			float timeTotal = 0.0f; // Total time that the auto movement will last
			float t = 0.0f; // Time
			Vector2 start = dontScrollTransform ? new Vector2(scrolledAmount.x, scrolledAmount.y) : new Vector2(cachedTransform.localPosition.x, cachedTransform.localPosition.y);
			Vector2 end = CalculateFinalPositionFromVelocity(new Vector2(horizontalScroll ? velocityX : 0.0f, verticalScroll ? velocityY : 0.0f), change, new Vector2(dontScrollTransform ? scrolledAmount.x : cachedTransform.localPosition.x, dontScrollTransform ? scrolledAmount.y : cachedTransform.localPosition.y), out timeTotal);
			Vector2 lastPos = start;
			// A zero total time means no velocity on any scrolling axis. The view still eases for
			// 0.2 seconds to end, which is the current position rounded, paged and clamped, so a
			// still release settles on a whole unit or page.
			if(timeTotal == 0.0f)
			{
				timeTotal = 0.2f;
				while(t < timeTotal)
				{
					// A new press leaves the glide wherever it has got to.
					if(Input.GetMouseButton(0)) { break; }
					t += Time.deltaTime;
					if(t > timeTotal) {t = timeTotal;}
					// Applies a quadratic ease-out from start to end by the fraction t /
					// timeTotal, which reaches exactly 1 because t is capped just above. Both axes
					// share timeTotal, the longer of the two stop times.
					Vector2 newPos = new Vector2(tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, start.x, end.x, t / timeTotal), tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, start.y, end.y, t / timeTotal));
					if(!dontScrollTransform)
					{
						cachedTransform.localPosition = new Vector3(newPos.x, newPos.y, cachedTransform.localPosition.z);
						m_Collider.center = new Vector3(m_ColliderInitialPos.x + (horizontalScroll ? -newPos.x : 0.0f), m_ColliderInitialPos.y + (verticalScroll ? -newPos.y : 0.0f), m_Collider.center.z);
					}else
					{
						scrolledAmount = new Vector3(newPos.x, newPos.y, scrolledAmount.z);
					}
					yield return 0;
				}
			}else
			{
				while(t < timeTotal)
				{
					if(Input.GetMouseButton(0)) { break; }
					t += Time.deltaTime;
					if(t > timeTotal) {t = timeTotal;}
					Vector2 newPos = new Vector2(tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, start.x, end.x, t / timeTotal), tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, start.y, end.y, t / timeTotal));
					
					// Without paging the eased value is written directly; with paging only the
					// change since the previous frame is added, tracked through lastPos.
					if(pagingVals == Vector2.zero)
					{
						if(!dontScrollTransform)
						{
							cachedTransform.localPosition = new Vector3(newPos.x, newPos.y, cachedTransform.localPosition.z);
							m_Collider.center = new Vector3(m_ColliderInitialPos.x + (horizontalScroll ? -newPos.x : 0.0f), m_ColliderInitialPos.y + (verticalScroll ? -newPos.y : 0.0f), m_Collider.center.z);
						}else
						{
							scrolledAmount = new Vector3(newPos.x, newPos.y, scrolledAmount.z);
						}
					}else
					{
						if(!dontScrollTransform)
						{
							cachedTransform.localPosition += new Vector3(newPos.x - lastPos.x, newPos.y - lastPos.y, 0);
							m_Collider.center -= new Vector3(horizontalScroll ? newPos.x - lastPos.x : 0.0f, verticalScroll ? newPos.y - lastPos.y : 0.0f, 0.0f);
						}else
						{
							scrolledAmount += new Vector3(newPos.x - lastPos.x, newPos.y - lastPos.y, 0.0f);
						}
						lastPos = newPos;
					}
					if(triggerScrollDistance != Vector2.zero) { UpdateScrollEvent(); }
					else if(ScrollViewAutoFireEvent != null) { ScrollViewAutoFireEvent(this); }
					yield return 0;
				}
			}
			
			// Runs only when the glide reached its end without a new press. The view stops, sends
			// a final scroll notification and recomputes the collider center from the resting
			// local position.
			if(t >= timeTotal)
			{
				isScrolling = false;
				if(triggerScrollDistance != Vector2.zero) { UpdateScrollEvent(); }
				else if(ScrollViewAutoFireEvent != null) { ScrollViewAutoFireEvent(this); }
				if(!dontScrollTransform)
				{
					m_Collider.center = new Vector3(m_ColliderInitialPos.x + (horizontalScroll ? -cachedTransform.localPosition.x : 0.0f), m_ColliderInitialPos.y + (verticalScroll ? -cachedTransform.localPosition.y : 0.0f), m_Collider.center.z);
				}
			}
			if(!Input.GetMouseButton(0))
			{
				// velocityX and velocityY don't change after release, so this test holds exactly
				// when either component is zero.
				if((scrollingRight && velocityX <= 0) || (!scrollingRight && velocityX >= 0) || (scrollingUp && velocityY <= 0) || (!scrollingUp && velocityY >= 0))
				{
					 isScrolling = false;
				}
			}
		}
		// Fires once, after the outer loop has ended.
		if(ScrollViewScrollingCompleteEvent != null) { ScrollViewScrollingCompleteEvent(this); }
	}
	
	/// <summary>
	/// Fires the auto-fire event once the watched position (world position, or scrolledAmount) has
	/// moved at least the trigger distance on any axis whose trigger distance is nonzero, counted
	/// from where it last fired. With triggerScrollDistance (50, 0), moving x from 0 to 52 with y
	/// unchanged sets Right, fires, and makes 52 the new reference.
	/// </summary>
	void UpdateScrollEvent()
	{
		if(!dontScrollTransform)
		{
			if( (triggerScrollDistance.x != 0.0f && (Mathf.Abs(lastTriggerPos.x - cachedTransform.position.x)) >= Mathf.Abs(triggerScrollDistance.x)) ||
				(triggerScrollDistance.y != 0.0f && (Mathf.Abs(lastTriggerPos.y - cachedTransform.position.y)) >= Mathf.Abs(triggerScrollDistance.y)) )
			{
				// Higher y counts as Up, and a move on both axes gives a diagonal. The last branch
				// keeps the previous value when no comparison matches.
				lastDirection = 
				lastTriggerPos.x < cachedTransform.position.x  && lastTriggerPos.y == cachedTransform.position.y ? Direction.Right :
				lastTriggerPos.x > cachedTransform.position.x  && lastTriggerPos.y == cachedTransform.position.y ? Direction.Left :
				lastTriggerPos.x == cachedTransform.position.x && lastTriggerPos.y < cachedTransform.position.y ? Direction.Up :
				lastTriggerPos.x == cachedTransform.position.x && lastTriggerPos.y > cachedTransform.position.y ? Direction.Down :
				lastTriggerPos.x < cachedTransform.position.x  && lastTriggerPos.y < cachedTransform.position.y ? Direction.UpRight :
				lastTriggerPos.x > cachedTransform.position.x  && lastTriggerPos.y < cachedTransform.position.y ? Direction.UpLeft :
				lastTriggerPos.x < cachedTransform.position.x  && lastTriggerPos.y > cachedTransform.position.y ? Direction.DownRight :
				lastTriggerPos.x > cachedTransform.position.x  && lastTriggerPos.y > cachedTransform.position.y ? Direction.DownLeft :
				lastDirection;
				
				if(ScrollViewAutoFireEvent != null) { ScrollViewAutoFireEvent(this); }
				// Resets the reference so the next trigger is measured from here.
				lastTriggerPos = new Vector2(cachedTransform.position.x, cachedTransform.position.y);
			}
		}else
		{
			if( (triggerScrollDistance.x != 0.0f && (Mathf.Abs(lastTriggerPos.x - scrolledAmount.x)) >= Mathf.Abs(triggerScrollDistance.x)) ||
				(triggerScrollDistance.y != 0.0f && (Mathf.Abs(lastTriggerPos.y - scrolledAmount.y)) >= Mathf.Abs(triggerScrollDistance.y)) )
			{
				lastDirection = 
				lastTriggerPos.x < scrolledAmount.x  && lastTriggerPos.y == scrolledAmount.y ? Direction.Right :
				lastTriggerPos.x > scrolledAmount.x  && lastTriggerPos.y == scrolledAmount.y ? Direction.Left :
				lastTriggerPos.x == scrolledAmount.x && lastTriggerPos.y < scrolledAmount.y ? Direction.Up :
				lastTriggerPos.x == scrolledAmount.x && lastTriggerPos.y > scrolledAmount.y ? Direction.Down :
				lastTriggerPos.x < scrolledAmount.x  && lastTriggerPos.y < scrolledAmount.y ? Direction.UpRight :
				lastTriggerPos.x > scrolledAmount.x  && lastTriggerPos.y < scrolledAmount.y ? Direction.UpLeft :
				lastTriggerPos.x < scrolledAmount.x  && lastTriggerPos.y > scrolledAmount.y ? Direction.DownRight :
				lastTriggerPos.x > scrolledAmount.x  && lastTriggerPos.y > scrolledAmount.y ? Direction.DownLeft :
				lastDirection;
			
				if(ScrollViewAutoFireEvent != null) { ScrollViewAutoFireEvent(this); }
				lastTriggerPos = new Vector2(scrolledAmount.x, scrolledAmount.y);
			}
		}
	}
	
	/// <summary>
	/// Predicts where a glide ends under constant deceleration. deceleration / (deceleration /
	/// m_Deceleration) reduces to m_Deceleration, so each axis stops after |v| / m_Deceleration
	/// seconds and travels v·s − ½·a·s² toward v's sign. For v = 2000 that is 0.5 s and 1000 − 500
	/// = 500 units. Starting from 10.3, the end is 510.3, rounded to 510, or to 500 with
	/// pagingVals.x 100.
	/// </summary>
	Vector2 CalculateFinalPositionFromVelocity(Vector2 currentVelocity, float deceleration, Vector2 initialPos, out float timeSeconds)
	{
		float secondsX = Mathf.Abs(currentVelocity.x) / (deceleration / (deceleration / m_Deceleration));
		float secondsY = Mathf.Abs(currentVelocity.y) / (deceleration / (deceleration / m_Deceleration));
		
		timeSeconds = Mathf.Max(secondsX, secondsY);
		
		float x = (currentVelocity.x * secondsX) - (0.5f * (deceleration / (deceleration / m_Deceleration) ) * (secondsX * secondsX)) * (currentVelocity.x < 0 ? -1 : 1);
		float newX = 0.0f;
		if(pagingVals.x == 0)
		{
			newX = (float)Mathf.RoundToInt(initialPos.x + x);
		}else
		{
			newX = (float)Mathf.RoundToInt((initialPos.x + x) / pagingVals.x) * pagingVals.x;
		}
		
		float y = (currentVelocity.y * secondsY) - (0.5f * (deceleration / (deceleration / m_Deceleration) ) * (secondsY * secondsY)) * (currentVelocity.y < 0 ? -1 : 1);
		float newY = 0.0f;
		if(pagingVals.y == 0)
		{
			newY = (float)Mathf.RoundToInt(initialPos.y + y);
		}else
		{
			newY = (float)Mathf.RoundToInt((initialPos.y + y) / pagingVals.y) * pagingVals.y;
		}
		// Axes that don't scroll keep their starting value; the others are clamped to
		// minScrollVals and maxScrollVals unless ignoreScrollBounds is set.
		return new Vector2(!horizontalScroll ? initialPos.x : ignoreScrollBounds ? newX : newX < minScrollVals.x ? minScrollVals.x : newX > maxScrollVals.x ? maxScrollVals.x : newX, !verticalScroll ? initialPos.y : ignoreScrollBounds ? newY : newY < minScrollVals.y ? minScrollVals.y : newY > maxScrollVals.y ? maxScrollVals.y : newY);
	}
	
	
	
	/// <summary>
	/// Starts a scroll when the button is held, none is running and the pointer's world point lies
	/// inside the collider box. The box is built here by hand because the collider itself is
	/// disabled.
	/// </summary>
	void Update()
	{
		if(!isScrolling && Input.GetMouseButton(0))
		{
			Vector3 pos = cachedCamera.ScreenToWorldPoint(Input.mousePosition);
			// Resets the trigger reference on each press frame, so trigger distances count from
			// the touch.
			lastTriggerPos = dontScrollTransform ? scrolledAmount : cachedTransform.position;
			// When the transform moves, the box sits at position plus center, a sum the negated
			// center offsets keep fixed; with dontScrollTransform the center alone is used.
			if((!dontScrollTransform && new Bounds(new Vector3(cachedTransform.position.x + m_Collider.center.x, cachedTransform.position.y + m_Collider.center.y, m_Collider.center.z), m_Collider.size).Contains(pos)) ||
				(dontScrollTransform && new Bounds(m_Collider.center, m_Collider.size).Contains(pos)))
			{
				StartCoroutine(coHandleScroll());
			}
		}
	}
	
	/// <summary>
	/// Fetches the BoxCollider on first use and caches it in m_Collider. It returns null when there
	/// is none, and Awake relies on that to decide whether to add one.
	/// </summary>
	public BoxCollider cachedCollider
	{
		get {
		if (m_Collider == null)
				m_Collider = GetComponent<BoxCollider>();
			return m_Collider;
		}
	}
	
	/// <summary>
	/// Returns false for any sprite collection.
	/// </summary>
	public override bool UsesSpriteCollection (tk2dSpriteCollectionData spriteCollection)
	{
		return false;
	}

	public override void ForceBuild ()
	{
	}
}
