/*
 * Defines states for appliance enemies: a base class that holds the owning appliance, a move state
 * that starts one of three movement coroutines depending on the appliance type, and an empty
 * special state. The coroutines run on the appliance's MonoBehaviour and read and write its shared
 * fields, such as position, scale, atEdge, currentIndex, pauseTime and ground. The hop, walk and
 * chase loops keep going while currentState is Move and wait through frames where the appliance is
 * disabled or paused. They also tally horizontal travel, so that after every two column widths the
 * appliance moves from the first tile of the bottom row in one column to the same tile in the next
 * column.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseApplianceState
{
	/// <summary>
	/// The appliance this state drives; coroutines are started on it and mutate its fields
	/// directly.
	/// </summary>
	protected BaseAppliance m_Appliance;

	public BaseApplianceState (BaseAppliance appliance)
	{
		m_Appliance = appliance;
	}
	
	public abstract void EnterState();
	public abstract void ExitState();
}

public class ApplianceMoveState : BaseApplianceState
{
	public ApplianceMoveState (BaseAppliance appliance) : base (appliance)
	{
	}

	public override void EnterState ()
	{
		// HairDryer, and any type not listed, gets no movement coroutine.
		switch (m_Appliance.applianceType)
		{
			case Appliance.Bulb:
				m_Appliance.StartCoroutine(coChaseTarget());
				break;
			case Appliance.HairDryer:
				break;
			case Appliance.Iron:
			case Appliance.Oven:
			case Appliance.Phone:
			case Appliance.Television:
			case Appliance.WashingMachine:
				m_Appliance.StartCoroutine(coHop());
				break;
			case Appliance.Fridge:
			case Appliance.Kettle:
			case Appliance.Microwave:
			case Appliance.Toaster:
				m_Appliance.StartCoroutine(coMove());
				break;
		}
		
		// Patrol bounds are centred on the current world x: at x 100 with moveDistance 50 the
		// appliance turns around at 50 and 150.
		if (m_Appliance.usesMinGround)
		{
			m_Appliance.xMin = m_Appliance.cachedTransform.position.x - m_Appliance.moveDistance;
			m_Appliance.xMax = m_Appliance.cachedTransform.position.x + m_Appliance.moveDistance;
		}
	}

	public IEnumerator coMove ()
	{
		// Later code indexes columnData[0], so an appliance with no column data is destroyed
		// instead of moved.
		if (m_Appliance.columnData == null || (m_Appliance.columnData != null && m_Appliance.columnData.Length == 0))
		{
			GameObject.Destroy (m_Appliance.gameObject);
			Debug.Log ("Error! An appliance was created without ColumnData!");
			
			yield break;
		}
		
		bool animForwards = true;
		float duration = 0.5f;
		// Starting t at half the duration puts the waddle at its neutral pose on the first frame.
		float t = duration / 2f;
		float footRightStartX = -45f;
		float footLeftStartX = 25f;
		// One column step is two column widths; with width 32 the appliance changes column after
		// 64 units of travel.
		float maxDistance = m_Appliance.columnData[0].width * 2;
		float distanceTravelled = 0;
		
		if (m_Appliance.ground == null)
		{
			yield return m_Appliance.StartCoroutine (m_Appliance.coFall());
		}
		
		while (m_Appliance != null && m_Appliance.currentState == ApplianceState.Move)
		{
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			if (m_Appliance.pauseTime > 0.0f)
			{
				yield return new WaitForSeconds (m_Appliance.pauseTime);
			}
				
			
			// Reaching a bound flips facing by negating scale.x, which also reverses moveVector's
			// sign on the next pass.
			if (m_Appliance.atEdge)
			{
				m_Appliance.atEdge = false;
				m_Appliance.cachedTransform.localScale = new Vector3 (-m_Appliance.cachedTransform.localScale.x, 1f, 1f);
			}
			
			while (!m_Appliance.atEdge && m_Appliance.currentState == ApplianceState.Move)
			{
				while (!m_Appliance.enabled || m_Appliance.isPaused)
				{
					yield return 0;
				}
				
				if (!m_Appliance.atEdge)
				{
					// moveSpeed / (1 / deltaTime) equals moveSpeed * deltaTime; with speed 60 and
					// a 0.02 s frame the step is 1.2 units, signed by facing, and since it is
					// subtracted, scale.x 1 moves left.
					Vector3 moveVector = new Vector3 (m_Appliance.moveSpeed / (1f / Time.deltaTime) * m_Appliance.cachedTransform.localScale.x, 0f, 0f);
					
					// Tests the position after this step against the bounds; a negative moveVector
					// moves right, so it is checked against xMax.
					if ((moveVector.x < 0.0f && m_Appliance.cachedTransform.localPosition.x - moveVector.x > m_Appliance.xMax) ||
						(moveVector.x > 0.0f && m_Appliance.cachedTransform.localPosition.x - moveVector.x < m_Appliance.xMin))
					{
						m_Appliance.atEdge = true;
					}
					else
					{
						m_Appliance.cachedTransform.localPosition -= moveVector;
						
						// Column bookkeeping applies to appliances on the minimum ground, or to
						// those whose platform sprite is hidden.
						if (m_Appliance.usesMinGround || (!m_Appliance.usesMinGround && m_Appliance.platformToStayOnSprite != null && !m_Appliance.platformToStayOnSprite.cachedRenderer.enabled))						
						{
							// Rightward travel makes distanceTravelled negative and raises
							// currentIndex, so column indices grow with x.
							distanceTravelled += moveVector.x;
							
							if (Mathf.Abs (distanceTravelled) > maxDistance)
							{
								// Deregisters from the old tile before currentIndex changes, so
								// the same index expression names the tile being left.
								m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].RemoveAIChar (m_Appliance);
								
								if (distanceTravelled < 0.0f)
								{
									// Keeps the remainder: at maxDistance 64 a tally of -65
									// becomes -1; at the last column the index stays clamped but
									// the tally still resets.
									distanceTravelled += maxDistance;
									if (m_Appliance.currentIndex < m_Appliance.columnData.Length - 1) 
									{
										m_Appliance.currentIndex += 1;
									}
								}
								else
								{
									distanceTravelled -= maxDistance;
									if (m_Appliance.currentIndex > 0) 
									{
										m_Appliance.currentIndex -= 1;
									}
								}
								
								// These checks only log; execution continues to the indexing below
								// either way.
								if (m_Appliance.columnData.Length < m_Appliance.currentIndex || m_Appliance.currentIndex < 0)
								{
									Debug.Log ("m_Appliance.columnData.Length " + m_Appliance.columnData.Length);
								}
								
								if (m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1 < 0)
								{
									Debug.Log ("m_Appliance.columnData[m_Appliance.currentIndex].rows.length " + m_Appliance.columnData[m_Appliance.currentIndex].rows.Length);
								}
								
								if (m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles.Length <= 0)
								{
									Debug.Log ("Tiles Length " + m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles.Length);
								}
								
								// Registers with the new column's tile and caches its transform
								// for the appliance.
								m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].AddAIChar (m_Appliance);
								m_Appliance.currentColumnTransform = m_Appliance.columnData[m_Appliance.currentIndex].transform;
							}
						}
					}
				}
				
				// t ping-pongs between 0 and duration, giving a 0.5 s swing each way.
				t += animForwards ? Time.deltaTime : -Time.deltaTime;
				if (animForwards && t > duration)
				{
					t = duration;
					animForwards = false;
				}
				else if (!animForwards && t < 0.0f) 
				{
					t = 0.0f;
					animForwards = true;
				}
				
				// Rocks between -5 and 5 degrees, mirrored by facing, while the feet slide 15
				// units either side of their rest x in opposite phase.
				m_Appliance.cachedTransform.localRotation = Quaternion.Lerp (Quaternion.Euler (0f, 0f, -5f * m_Appliance.cachedTransform.localScale.x), Quaternion.Euler (0f, 0f, 5f * m_Appliance.cachedTransform.localScale.x), t / duration);
				m_Appliance.cachedRightFoot.cachedTransform.localPosition = new Vector3 (Mathf.Lerp (footRightStartX + 15f, footRightStartX - 15f, t / duration), m_Appliance.cachedRightFoot.cachedTransform.localPosition.y, m_Appliance.cachedRightFoot.cachedTransform.localPosition.z);
				m_Appliance.cachedLeftFoot.cachedTransform.localPosition = new Vector3 (Mathf.Lerp (footLeftStartX - 15f, footLeftStartX + 15f, t / duration), m_Appliance.cachedLeftFoot.cachedTransform.localPosition.y, m_Appliance.cachedLeftFoot.cachedTransform.localPosition.z);
					
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Repeats a cycle for hopping appliances: settle on ground, wait, then jump, until the state
	/// leaves Move.
	/// </summary>
	public IEnumerator coHop ()
	{
		if (m_Appliance.ground == null)
		{
			yield return m_Appliance.StartCoroutine (m_Appliance.coFall());
		}
		
		while (m_Appliance != null && m_Appliance.currentState == ApplianceState.Move)
		{
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			if (m_Appliance.pauseTime > 0.0f)
			{
				yield return new WaitForSeconds (m_Appliance.pauseTime);
				// pauseTime is consumed once, then cleared so later hops don't wait again.
				m_Appliance.pauseTime = 0.0f;
			}
			
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			// Each hop is preceded by landPauseTime seconds on the ground.
			yield return new WaitForSeconds (m_Appliance.landPauseTime);
			
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			if (m_Appliance != null && m_Appliance.currentState == ApplianceState.Move)
			{
				// Yielding on the nested coroutine holds this loop until the jump and its fall
				// complete.
				yield return m_Appliance.StartCoroutine (coJump());
			}
		}
	}	

	public IEnumerator coJump ()
	{
		if (m_Appliance.columnData == null || (m_Appliance.columnData != null && m_Appliance.columnData.Length == 0))
		{
			GameObject.Destroy (m_Appliance.gameObject);
			Debug.Log ("Error! An appliance was created without ColumnData!");
			
			yield break;
		}
		
		// Launches at jumpVelocity and clears ground because the appliance is leaving it.
		m_Appliance.isJumping = true;
		m_Appliance.currYVel = m_Appliance.jumpVelocity;
		m_Appliance.landYPos = -2000f;

		m_Appliance.ground = null;

		if (SoundManager.Current) SoundManager.Current.PlaySound (m_Appliance.cachedGUI.cachedSoundBox.GetSoundForKey ("EnemyJump"));
		
		float maxDistance = m_Appliance.columnData[0].width * 2;
		float distanceTravelled = 0;
			
			
		if (m_Appliance.atEdge)
		{
			m_Appliance.atEdge = false;
			m_Appliance.cachedTransform.localScale = new Vector3 (-m_Appliance.cachedTransform.localScale.x, 1f, 1f);
		}
		
		// Ascent loop: velocity drops by fallVelocity per second and is clamped to 0, which ends
		// it; jumpVelocity 300 with fallVelocity 600 rises for about 0.5 s.
		while (m_Appliance.currYVel > 0.0f)
		{
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			// Leaving Move stops the ascent early, but isJumping is still cleared and the fall
			// still runs below.
			if (m_Appliance.currentState != ApplianceState.Move)
			{
				break;
			}
			
			if (m_Appliance.currYVel - m_Appliance.fallVelocity / (1f / Time.deltaTime) < 0.0f)
			{
				m_Appliance.currYVel = 0.0f;
			}
			else
			{
				m_Appliance.currYVel -= m_Appliance.fallVelocity / (1f / Time.deltaTime);
			}
			
			// Rises by currYVel * deltaTime this frame.
			m_Appliance.cachedTransform.localPosition += new Vector3 (0f, m_Appliance.currYVel / (1f / Time.deltaTime), 0f);
			
			if (!m_Appliance.atEdge)
			{
				Vector3 moveVector = new Vector3 (m_Appliance.moveSpeed / (1f / Time.deltaTime) * m_Appliance.cachedTransform.localScale.x, 0f, 0f);
				
				if ((moveVector.x < 0.0f && m_Appliance.cachedTransform.localPosition.x - moveVector.x > m_Appliance.xMax) ||
					(moveVector.x > 0.0f && m_Appliance.cachedTransform.localPosition.x - moveVector.x < m_Appliance.xMin))
				{
					m_Appliance.atEdge = true;
				}
				else
				{
					m_Appliance.cachedTransform.localPosition -= moveVector;
				}
				
				if (m_Appliance.usesMinGround || (!m_Appliance.usesMinGround && m_Appliance.platformToStayOnSprite != null && !m_Appliance.platformToStayOnSprite.cachedRenderer.enabled))						
				{	
					distanceTravelled += moveVector.x;
					
					if (Mathf.Abs (distanceTravelled) > maxDistance)
					{
						m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].RemoveAIChar (m_Appliance);
						
						// At the last column a rightward step re-adds the appliance to its current
						// tile and freezes it; didFreeze prevents a second add below.
						bool didFreeze = false;
						if (distanceTravelled < 0.0f)
						{
							distanceTravelled += maxDistance;
							if (m_Appliance.currentIndex < m_Appliance.columnData.Length - 1) 
							{
								m_Appliance.currentIndex += 1;
							}
							else
							{
								m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].AddAIChar (m_Appliance);
								m_Appliance.Freeze();
								didFreeze = true;
							}
						}
						else
						{
							distanceTravelled -= maxDistance;
							if (m_Appliance.currentIndex > 0) 
							{
								m_Appliance.currentIndex -= 1;
							}
						}
						
						if (!didFreeze)
						{
							m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].AddAIChar (m_Appliance);
							m_Appliance.currentColumnTransform = m_Appliance.columnData[m_Appliance.currentIndex].transform;
						}
					}
				}
			}
			
			// Holds a -25 degree tilt while velocity is above half of jumpVelocity, then eases
			// back toward upright; at a quarter of jumpVelocity the lerp factor is 0.5, giving
			// -12.5 degrees.
			if (m_Appliance.currYVel / m_Appliance.jumpVelocity > 0.5f)
			{
				if (m_Appliance.cachedTransform.rotation.eulerAngles.z == 0)
				{
					m_Appliance.cachedTransform.rotation =  Quaternion.Euler (new Vector3 (0f, 0f, -25f * m_Appliance.cachedTransform.localScale.x));
				}
			}
			else
			{
				m_Appliance.cachedTransform.rotation = Quaternion.Lerp (Quaternion.Euler (Vector3.zero), Quaternion.Euler (0f, 0f, -25f * m_Appliance.cachedTransform.localScale.x), m_Appliance.currYVel / m_Appliance.jumpVelocity * 2f);
			}
			
			yield return 0;
		}
		
		m_Appliance.isJumping = false;
		// Once the ascent ends, falling is handed to the appliance's own coFall.
		yield return m_Appliance.StartCoroutine (m_Appliance.coFall());
	}
	
	/// <summary>
	/// Bulb behaviour: flies toward target with a bobbing motion, switching its sprite on while
	/// chasing; unlike coMove it indexes columnData[0] without a check.
	/// </summary>
	public IEnumerator coChaseTarget ()
	{
		bool animForwards = true;
		float duration = 2f;
		float t = duration / 2f;
		float startY = m_Appliance.cachedTransform.localPosition.y;
		float maxDistance = m_Appliance.columnData[0].width * 2;
		float distanceTravelled = 0;
		float yDir = 0f;
		bool hadGround = false;
		int groundSide = -1;
		
		// Sprite ids are cached in statics shared by all appliances; -1 means not yet looked up.
		if (BaseAppliance.s_BulbOff == -1)
		{
			BaseAppliance.s_BulbOff = m_Appliance.cachedBody.GetSpriteIdByName ("Bulb-off");
		}
		
		if (BaseAppliance.s_BulbOn == -1)
		{
			BaseAppliance.s_BulbOn = m_Appliance.cachedBody.GetSpriteIdByName ("Bulb");
		}
		
		if (SoundManager.Current) SoundManager.Current.PlaySound (m_Appliance.cachedGUI.cachedSoundBox.GetSoundForKey ("Appliance-BulbOn"));
		m_Appliance.cachedBody.spriteId = BaseAppliance.s_BulbOn;
			
		// Chasing stops when the target is cleared or the state leaves Move.
		while (m_Appliance != null && (m_Appliance.target != null && m_Appliance.currentState == ApplianceState.Move))
		{
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			if (m_Appliance.pauseTime > 0f)
			{
				yield return new WaitForSeconds (m_Appliance.pauseTime);
				m_Appliance.pauseTime = 0.0f;
			}
			
			while (!m_Appliance.enabled || m_Appliance.isPaused)
			{
				yield return 0;
			}
			
			// Movement is subtracted, so scale 1 moves left, toward a target on the left.
			if (m_Appliance.target.position.x < m_Appliance.cachedTransform.position.x)
			{
				m_Appliance.cachedTransform.localScale = Vector3.one;
			}
			else if (m_Appliance.target.position.x > m_Appliance.cachedTransform.position.x)
			{
				m_Appliance.cachedTransform.localScale = new Vector3 (-1f, 1f, 1f);
			}
			
			// yDir 1 lowers y after subtraction, so it is used when the target is below.
			if (m_Appliance.target.position.y < m_Appliance.cachedTransform.position.y)
			{
				yDir = 1f;
			}
			else if (m_Appliance.target.position.y > m_Appliance.cachedTransform.position.y)
			{
				yDir = -1f;
			}
			else
			{
				yDir = 0f;
			}
			float xDiff = Mathf.Abs (m_Appliance.target.position.x - m_Appliance.cachedTransform.position.x);
			// Vertical chasing is ignored while the bulb has ground.
			float yDiff = m_Appliance.ground != null ? 0f : Mathf.Abs (m_Appliance.target.position.y - m_Appliance.cachedTransform.position.y);
			float totalDiff = xDiff + yDiff;
			// Speed is split by each axis's share of the distance, with a 20-unit dead zone per
			// axis, so both axes being zero never divides 0/0; xDiff 30, yDiff 10 at a 2-unit step
			// gives x 1.5 and y 0.
			float xMovement = xDiff < 20f ? 0f : m_Appliance.moveSpeed / (1f / Time.deltaTime) * m_Appliance.cachedTransform.localScale.x * (xDiff / totalDiff);
			float yMovement = yDiff < 20f ? 0f : m_Appliance.moveSpeed / (1f / Time.deltaTime) * yDir * (yDiff / totalDiff);
			
			m_Appliance.cachedTransform.localPosition -= new Vector3 (xMovement, yMovement, 0f);
			
			distanceTravelled += xMovement;			
			// Shifting startY by the vertical chase keeps the bob centred on the bulb's chased
			// height.
			startY -= yMovement;
			
			// Unlike the ground movers, the bulb tracks columns unconditionally.
			if (Mathf.Abs (distanceTravelled) > maxDistance)
			{
				m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].RemoveAIChar (m_Appliance);
				
				if (distanceTravelled < 0.0f)
				{
					distanceTravelled += maxDistance;
					if (m_Appliance.currentIndex < m_Appliance.columnData.Length - 1) 
					{
						m_Appliance.currentIndex += 1;
					}
				}
				else
				{
					distanceTravelled -= maxDistance;
					if (m_Appliance.currentIndex > 0) 
					{
						m_Appliance.currentIndex -= 1;
					}
				}
				
				m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].AddAIChar (m_Appliance);
				m_Appliance.currentColumnTransform = m_Appliance.columnData[m_Appliance.currentIndex].transform;
			}
			
			t += animForwards ? Time.deltaTime : -Time.deltaTime;
			if (animForwards && t > duration)
			{
				t = duration;
				animForwards = false;
			}
			else if (!animForwards && t < 0.0f) 
			{
				t = 0.0f;
				animForwards = true;
			}
			
			// Airborne, the bulb bobs 40 units above and below startY, easing over the 2 s
			// ping-pong.
			if (m_Appliance.ground == null)
			{
				// On leaving ground, startY is rebased only if a ground-side bob had been set up,
				// and the phase restarts at mid-bob.
				if (hadGround) 
				{
					hadGround = false;
					
					if (groundSide != -1)
					{
						startY = m_Appliance.cachedTransform.localPosition.y;
					}
					
					groundSide = -1;
					t = duration / 2f;
				}
				
				m_Appliance.cachedTransform.localPosition = new Vector3 (m_Appliance.cachedTransform.localPosition.x, tk2dEasing.Ease (EasingDirection.InOut, EasingType.Quadratic, startY + 40f, startY - 40f, t / duration), m_Appliance.cachedTransform.localPosition.z);
			}
			else
			{
				hadGround = true;
				
				// Above the ground, the bob is rebased once to 1.5 ground heights over it,
				// starting at t = duration, and swings only 9 units.
				if (m_Appliance.cachedTransform.position.y > m_Appliance.groundTrans.position.y)
				{
					if (groundSide != 0)
					{
						startY = m_Appliance.groundTrans.localPosition.y + m_Appliance.groundTrans.parent.localPosition.y + m_Appliance.ground.size.y * 1.5f;
						t = duration;
						groundSide = 0;
					}
					
					m_Appliance.cachedTransform.localPosition = new Vector3 (m_Appliance.cachedTransform.localPosition.x, tk2dEasing.Ease (EasingDirection.InOut, EasingType.Quadratic, startY + 9f, startY, t / duration), m_Appliance.cachedTransform.localPosition.z);
				}
				else if (m_Appliance.cachedTransform.position.y < m_Appliance.groundTrans.position.y - m_Appliance.ground.size.y * 2f)
				{
					if (groundSide != 1)
					{
						startY = m_Appliance.groundTrans.localPosition.y + m_Appliance.groundTrans.parent.localPosition.y - m_Appliance.ground.size.y / 4f;
						t = 0f;
						groundSide = 1;
					}
					
					m_Appliance.cachedTransform.localPosition = new Vector3 (m_Appliance.cachedTransform.localPosition.x, tk2dEasing.Ease (EasingDirection.InOut, EasingType.Quadratic, startY, startY - 20f, t / duration), m_Appliance.cachedTransform.localPosition.z);
				}
				else
				{
					// Level with the ground band, the normal 40-unit bob continues.
					m_Appliance.cachedTransform.localPosition = new Vector3 (m_Appliance.cachedTransform.localPosition.x, tk2dEasing.Ease (EasingDirection.InOut, EasingType.Quadratic, startY + 40f, startY - 40f, t / duration), m_Appliance.cachedTransform.localPosition.z);
				}
			}
			
			yield return 0;
		}
		
		// The bulb shows its off sprite once the chase ends.
		m_Appliance.cachedBody.spriteId = BaseAppliance.s_BulbOff;
	}

	/// <summary>
	/// No cleanup is needed: each coroutine checks currentState and exits on its own.
	/// </summary>
	public override void ExitState ()
	{
		
	}
}

/// <summary>
/// Special state has no behaviour of its own.
/// </summary>
public class ApplianceSpecialState : BaseApplianceState
{
	public ApplianceSpecialState (BaseAppliance appliance) : base (appliance)
	{
	}

	public override void EnterState ()
	{
		
	}

	public override void ExitState ()
	{
		
	}
}
