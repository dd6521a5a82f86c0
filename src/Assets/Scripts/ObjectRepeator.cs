using UnityEngine;
using System.Collections;

/// <summary>
/// Scrolls the objects along one axis. When the front object passes below minimumValue, it jumps to
/// the back of the line and is requeued, so a few objects can tile an endless strip.
/// </summary>
public class ObjectRepeator : MonoBehaviour
{
	public delegate void ObjectRepeatorDelegate(ObjectRepeator sender);
	public event ObjectRepeatorDelegate Repeated;					//Event when the repeator has repeated itself (once)
	public event ObjectRepeatorDelegate ReachedFinalRepeat;			//Event when the repeator has reached the final single repeat (the repeated number after its first repeat has been reached)
	public event ObjectRepeatorDelegate RepeatorCompleted;			//Event when the repeator has completed its task (and disabled itself)

	public enum RepeatAxis
	{
		X,	//Horizontal - repeat X
		Y	//Vertical - repeat Y
	};

	public RepeatAxis repeatAxis;			//Repeat Axis - determines axis upon which the repeats will initiate
	public float distanceBetweenObjects;	//Distance Between Objects - determines the distance between repeat objects (object widths go here)
	public float moveSpeed;					//Move Speed - determines the move speed of the repeatable objects
	public float minimumValue;				//Minimum Value - determines when the repeat should begin repeating (e.g. after object has gone off screen a bit) 
	public int numberOfSingleRepeats = -1;	//Number of Single Repeats - determines how many times the repeator repeats before it completes (-1 means it repeats indefinitely)

	public Transform[] objectsToTile;		//Objects To Tile - determines the objects that the repeator will move and repeat. For example, this could be objects lying in a line (e.g. moving platforms)

	private Transform m_Transform;			//Cached Transform
	private CustomGUI m_GUI;				//Cached GUI

	public bool useGlobalPosition;			//Use Global Position - uses the transform's global position, instead of local position (for if the transform has multiple parents)

	public bool randomizeDistance;			//Randomize Distance - determines if the distance between the objects will be randomized (e.g. platforms get - and closer - together)
	public bool randomizeOrder;				//Randomized Order - determines if the order of objects will be randomized (e.g. environment objects - and their relative position - will not move in consistent ordering)
	public float randomizeMinValue;			//The Minimum Value that triggers the randomization (whenever that object has been repeated) (most likely an off-screen left X value); ignored unless randomizeOrder is true
	private float m_MinDistanceBetweenObjects;
	private bool m_WasRandomized;

	public float increaseSpeedBy;			//Increase Speed By - increases the speed (over time) of the repeated objects

	private bool m_IsSetup;					//Determines if the repeator has setup any cached properties/positions yet

	private Vector3[] m_StartLocations;		//Start Locations - cached start locations of the objects
	private Queue m_ObjectQueue;			//Object Queue - cached object queue, the first object is the one that gets repeated next (cycling through them in-order)

	private int m_NumRepeats;				//Number of Repeats - single repeat count for determining when the repeator has repeated itself for the number of times it needed to repeat

	private bool m_IsPaused;				//Pause flag

	public Transform cachedTransform
	{
		get {
			if (m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	public Transform firstTransform
	{
		get {
			// Queue.Peek throws when the queue is empty, so at least one object is required.
			return (Transform)cachedObjectQueue.Peek();
		}
	}

	public Transform secondTransform
	{
		get {
			IEnumerator iter = cachedObjectQueue.GetEnumerator();
			iter.MoveNext();	//Bypass first index
			// Needs at least two objects. With one, the second MoveNext fails and Current is not
			// valid.
			iter.MoveNext();	//Cycle to current - hopefully second, not last
			return (Transform)iter.Current;
		}
	}

	public Transform lastTransform
	{
		get {
			IEnumerator iter = cachedObjectQueue.GetEnumerator();
			Transform outTransform = null;
			while (iter.MoveNext())
			{
				outTransform = (Transform)iter.Current;
			}
			// Returns null when there are no objects.
			return outTransform;
		}
	}

	public Queue cachedObjectQueue
	{
		get {
			if (m_ObjectQueue == null)
			{
				// Built once, in objectsToTile order. Later changes to the array do not reach the
				// queue.
				m_ObjectQueue = new Queue();
				for (int i = 0; i < objectsToTile.Length; i++)
				{
					m_ObjectQueue.Enqueue(objectsToTile[i]);
				}
			}
			return m_ObjectQueue;
		}
	}

	public Vector3[] cachedStartLocations
	{
		get {
			if (m_StartLocations == null)
			{
				m_StartLocations = new Vector3[objectsToTile.Length];
				for (int i = 0; i < objectsToTile.Length; i++)
				{
					// Always local positions, even when useGlobalPosition is set.
					m_StartLocations[i] = objectsToTile[i].localPosition;
				}
			}
			return m_StartLocations;
		}
	}

	public CustomGUI cachedGUI
	{
		get {
			if (m_GUI == null)
			{
				CustomGUI outGUI = null;
				Transform tempParent = cachedTransform.parent;
				// GetComponentInChildren also searches each ancestor's other children, so a GUI
				// that is a sibling of any ancestor is found. On failure the result stays null and
				// the search runs again on the next access.
				while (outGUI == null && tempParent != null)
				{
					outGUI = tempParent.GetComponentInChildren<CustomGUI>();
					if (outGUI == null)
					{
						tempParent = tempParent.parent;
					}
				}
				if (outGUI != null)
				{
					m_GUI = outGUI;
				}
				else
				{
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
		set {
			m_GUI = value;
		}
	}

	/// <summary>
	/// Lines up every object behind the queue head at fixed spacing. For example, with the head at
	/// x=0, spacing 100 and three objects, the others go to 100 and 200.
	/// </summary>
	void SetupRepeater()
	{
		// Set first so Update runs this only once.
		m_IsSetup = true;
		if (cachedStartLocations == null)
		{
			Debug.LogError("Error! No cached start locations, code it broken.");
		}
		if (cachedObjectQueue == null)
		{
			Debug.LogError("Error! No cached object queue, code it broken.");
		}

		//Re-intialize Min Distance For Randomizer
		if (randomizeDistance)
		{
			// Captures the configured spacing before randomizing overwrites
			// distanceBetweenObjects. Random spacing then stays within [d, 2d].
			m_MinDistanceBetweenObjects = distanceBetweenObjects;
		}

		IEnumerator iter = cachedObjectQueue.GetEnumerator();
		// An empty objectsToTile makes Current invalid here.
		iter.MoveNext();
		Transform primary = (Transform)iter.Current;
		int spaceCounter = 1;
		while (iter.MoveNext())
		{
			Transform item = (Transform)iter.Current;
			if (repeatAxis == RepeatAxis.X)
			{
				if (!useGlobalPosition)
				{
					item.localPosition = new Vector3(primary.localPosition.x + distanceBetweenObjects * spaceCounter, item.localPosition.y, item.localPosition.z);
				}
				else
				{
					item.position = new Vector3(primary.position.x + distanceBetweenObjects * spaceCounter, item.position.y, item.position.z);
				}
			}
			else if (repeatAxis == RepeatAxis.Y)
			{
				if (!useGlobalPosition)
				{
					item.localPosition = new Vector3(item.localPosition.x, primary.localPosition.y + distanceBetweenObjects * spaceCounter, item.localPosition.z);
				}
				else
				{
					item.position = new Vector3(item.position.x, primary.position.y + distanceBetweenObjects * spaceCounter, item.position.z);
				}
			}
			spaceCounter++;
		}

		if (enabled)
		{
			// Zero spacing would make every wrap a zero jump, so the component turns itself off.
			// It never turns itself back on.
			enabled = distanceBetweenObjects != 0;
		}
	}
	
	void Update ()
	{
		if (!m_IsSetup)
		{
			SetupRepeater();
		}

		if (!cachedGUI.isPaused)
		{
			// Dividing by 1/deltaTime is the same as multiplying by deltaTime, so speed grows by
			// increaseSpeedBy per second. For example, 6 per second at 60 fps adds 0.1 per frame.
			// Only the GUI pause stops this; Pause() does not.
			moveSpeed += increaseSpeedBy / (1.0f / Time.deltaTime);
		}

		IEnumerator iter = null;
		Transform item = null;

		if (!cachedGUI.isPaused && !m_IsPaused)
		{
			// Runs at most once per object, so several objects can wrap in one frame. Each pass
			// moves only the current head; the rest are re-laid out relative to it below.
			for (int i = 0; i < objectsToTile.Length; i++)
			{
				iter = cachedObjectQueue.GetEnumerator();
				iter.MoveNext();
				item = (Transform)iter.Current;	//First index

				if (repeatAxis == RepeatAxis.X)
				{
					if (!useGlobalPosition)
					{
						item.localPosition += new Vector3(moveSpeed / (1.0f / Time.deltaTime), 0, 0);
					}
					else
					{
						item.position += new Vector3(moveSpeed / (1.0f / Time.deltaTime), 0, 0);
					}

					//Repeats indefinitely, or only a certain number of times
					if (numberOfSingleRepeats == -1 || m_NumRepeats <= numberOfSingleRepeats)
					{
						//minimumValue - localPosition.x > 0
						if (minimumValue - (useGlobalPosition ? item.position.x : item.localPosition.x) > 0)
						{
							if (randomizeDistance)
							{
								// Picked before the jump, so the new spacing applies to this wrap
								// and to the re-layout below.
								distanceBetweenObjects = Random.Range(m_MinDistanceBetweenObjects, m_MinDistanceBetweenObjects * 2);
							}

							if (randomizeOrder)
							{
								// Arms the shuffle again for the new head.
								m_WasRandomized = false;
							}

							item = (Transform)cachedObjectQueue.Dequeue();
							if (!useGlobalPosition)
							{
								// Moves one spacing past the last object. For example, with four
								// objects spaced 100 and the head at -10, the last is at 290 and
								// the head goes to 390.
								item.localPosition += new Vector3(distanceBetweenObjects * objectsToTile.Length, 0, 0);
							}
							else
							{
								item.position += new Vector3(distanceBetweenObjects * objectsToTile.Length, 0, 0);
							}
							
							cachedObjectQueue.Enqueue(item);
							m_NumRepeats++;

							if (Repeated != null)
							{
								Repeated(this);
							}

							// Fires once. After this, the guard above blocks further wraps.
							if (numberOfSingleRepeats != -1 && m_NumRepeats > numberOfSingleRepeats && ReachedFinalRepeat != null)
							{
								ReachedFinalRepeat(this);
							}
						}
						else
						{
							//Break from the loop early
							break;
						}
					}
					else
					{
						//Break from the loop early
						break;
					}
				}
				else if (repeatAxis == RepeatAxis.Y)
				{
					if (!useGlobalPosition)
					{
						item.localPosition += new Vector3(0, moveSpeed / (1.0f / Time.deltaTime), 0);
					}
					else
					{
						item.position += new Vector3(0, moveSpeed / (1.0f / Time.deltaTime), 0);
					}

					//Repeats indefinitely, or only a certain number of times
					if (numberOfSingleRepeats == -1 || m_NumRepeats <= numberOfSingleRepeats)
					{
						if (minimumValue - (useGlobalPosition ? item.position.y : item.localPosition.y) > 0)
						{
							if (randomizeDistance)
							{
								distanceBetweenObjects = Random.Range(m_MinDistanceBetweenObjects, m_MinDistanceBetweenObjects * 2);
							}
							
							if (randomizeOrder)
							{
								m_WasRandomized = false;
							}

							item = (Transform)cachedObjectQueue.Dequeue();
							if (!useGlobalPosition)
							{
								item.localPosition += new Vector3(0, distanceBetweenObjects * objectsToTile.Length, 0);
							}
							else
							{
								item.position += new Vector3(0, distanceBetweenObjects * objectsToTile.Length, 0);
							}
							
							cachedObjectQueue.Enqueue(item);
							m_NumRepeats++;

							if (Repeated != null)
							{
								Repeated(this);
							}

							if (numberOfSingleRepeats != -1 && m_NumRepeats > numberOfSingleRepeats && ReachedFinalRepeat != null)
							{
								ReachedFinalRepeat(this);
							}
						}
						else
						{
							//Break from the loop early
							break;
						}
					}
					else
					{
						//Break from the loop early
						break;
					}
				}
			}

			//Refresh enumerator (the last pass may have repeated an object)
			iter = cachedObjectQueue.GetEnumerator();
			// The head after wrapping anchors both the shuffle and the final layout.
			iter.MoveNext();
			item = (Transform)iter.Current;

			// At most one shuffle per wrap, once the head passes randomizeMinValue.
			if (randomizeOrder && !m_WasRandomized)
			{
				if (repeatAxis == RepeatAxis.X)
				{
					float tempTransformValue = useGlobalPosition ? item.position.x : item.localPosition.x;
					if (tempTransformValue < randomizeMinValue)
					{
						m_WasRandomized = true;

						//Get primary value again
						Transform primary = (Transform)cachedObjectQueue.Dequeue();
						Transform[] allQueuedTransforms = new Transform[cachedObjectQueue.Count];
						for (int i = 0; i < allQueuedTransforms.Length; i++)
						{
							allQueuedTransforms[i] = (Transform)cachedObjectQueue.Dequeue();
						}

						//Fisher-Yates Shuffling algorithm from Wikipedia: (http://en.wikipedia.org/wiki/Fisher-Yates_shuffle)
						for (int i = allQueuedTransforms.Length; i > 1; i--)
						{
							// The integer Random.Range excludes its maximum, so the index is in
							// [0, i-1].
							int randomIndex = Random.Range(0, i);
							Transform tempTrans = allQueuedTransforms[randomIndex];
							allQueuedTransforms[randomIndex] = allQueuedTransforms[i - 1];
							allQueuedTransforms[i - 1] = tempTrans;
						}
						
						cachedObjectQueue.Enqueue(primary);
						for (int i = 0; i < allQueuedTransforms.Length; i++)
						{
							cachedObjectQueue.Enqueue(allQueuedTransforms[i]);
						}

						//Move the first shuffled object right behind the primary
						if (!useGlobalPosition)
						{
							allQueuedTransforms[0].localPosition = new Vector3(tempTransformValue + distanceBetweenObjects, allQueuedTransforms[0].localPosition.y, allQueuedTransforms[0].localPosition.z);
						}
						else
						{
							allQueuedTransforms[0].position = new Vector3(tempTransformValue + distanceBetweenObjects, allQueuedTransforms[0].position.y, allQueuedTransforms[0].position.z);
						}

						//Refresh enumerator
						iter = cachedObjectQueue.GetEnumerator();
						iter.MoveNext();
						item = (Transform)iter.Current;
					}
				}
				else if (repeatAxis == RepeatAxis.Y)
				{
					float tempTransformValue = useGlobalPosition ? item.position.y : item.localPosition.y;
					if (tempTransformValue < randomizeMinValue)
					{
						m_WasRandomized = true;

						//Get primary value again
						Transform primary = (Transform)cachedObjectQueue.Dequeue();
						Transform[] allQueuedTransforms = new Transform[cachedObjectQueue.Count];
						for (int i = 0; i < allQueuedTransforms.Length; i++)
						{
							allQueuedTransforms[i] = (Transform)cachedObjectQueue.Dequeue();
						}

						//Fisher-Yates Shuffling algorithm from Wikipedia: (http://en.wikipedia.org/wiki/Fisher-Yates_shuffle)
						for (int i = allQueuedTransforms.Length; i > 1; i--)
						{
							int randomIndex = Random.Range(0, i);
							Transform tempTrans = allQueuedTransforms[randomIndex];
							allQueuedTransforms[randomIndex] = allQueuedTransforms[i - 1];
							allQueuedTransforms[i - 1] = tempTrans;
						}
						
						cachedObjectQueue.Enqueue(primary);
						for (int i = 0; i < allQueuedTransforms.Length; i++)
						{
							cachedObjectQueue.Enqueue(allQueuedTransforms[i]);
						}
						
						//Move the first shuffled object right behind the primary
						if (!useGlobalPosition)
						{
							allQueuedTransforms[0].localPosition = new Vector3(allQueuedTransforms[0].localPosition.x, tempTransformValue + distanceBetweenObjects, allQueuedTransforms[0].localPosition.z);
						}
						else
						{
							allQueuedTransforms[0].position = new Vector3(allQueuedTransforms[0].position.x, tempTransformValue + distanceBetweenObjects, allQueuedTransforms[0].position.z);
						}
						
						//Refresh enumerator
						iter = cachedObjectQueue.GetEnumerator();
						iter.MoveNext();
						item = (Transform)iter.Current;
					}
				}
			}

			//Finalize Repositioning of Objects
			int spaceCounter = 1;
			// Every frame the non-head objects are placed at head + spacing × k, so they never
			// move by themselves and stay evenly spaced.
			while (iter.MoveNext())
			{
				Transform tiledItem = (Transform)iter.Current;
				if (repeatAxis == RepeatAxis.X)
				{
					if (!useGlobalPosition)
					{
						tiledItem.localPosition = new Vector3(item.localPosition.x + distanceBetweenObjects * spaceCounter, tiledItem.localPosition.y, tiledItem.localPosition.z);
					}
					else
					{
						tiledItem.position = new Vector3(item.position.x + distanceBetweenObjects * spaceCounter, tiledItem.position.y, tiledItem.position.z);
					}
				}
				else if (repeatAxis == RepeatAxis.Y)
				{
					if (!useGlobalPosition)
					{
						tiledItem.localPosition = new Vector3(tiledItem.localPosition.x, item.localPosition.y + distanceBetweenObjects * spaceCounter, tiledItem.localPosition.z);
					}
					else
					{
						tiledItem.position = new Vector3(tiledItem.position.x, item.position.y + distanceBetweenObjects * spaceCounter, tiledItem.position.z);
					}
				}
				spaceCounter++;

				//Check for single repeater completion
				if (numberOfSingleRepeats != -1 && spaceCounter == objectsToTile.Length && m_NumRepeats > numberOfSingleRepeats)
				{
					if (!useGlobalPosition)
					{
						if ((repeatAxis == RepeatAxis.X && minimumValue - tiledItem.localPosition.x > 0) ||
						    (repeatAxis == RepeatAxis.Y && minimumValue - tiledItem.localPosition.y > 0))
						{
							enabled = false;
							if (RepeatorCompleted != null)
							{
								RepeatorCompleted(this);
							}
						}
					}
					else
					{
						if ((repeatAxis == RepeatAxis.X && minimumValue - tiledItem.position.x > 0) ||
						    (repeatAxis == RepeatAxis.Y && minimumValue - tiledItem.position.y > 0))
						{
							enabled = false;
							if (RepeatorCompleted != null)
							{
								RepeatorCompleted(this);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops movement and wrapping. Speed still increases, since only the GUI pause stops that.
	/// </summary>
	public void Pause()
	{
		m_IsPaused = true;
	}

	public void Resume()
	{
		m_IsPaused = false;
	}
}
