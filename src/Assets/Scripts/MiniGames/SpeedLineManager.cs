/*
 * Spawns, scrolls and recycles speed-line sprites cloned from a template. OnEnable computes the
 * start and end x positions, then starts a coroutine that runs once per frame. Each frame it adds
 * at most one line while fewer than numberOfLines are visible, moves every line by lineMoveSpeed,
 * and sends lines that passed the end or faded out to a reuse queue. SpeedChanged sets the target
 * count and speed from a DragonController. Pause holds the coroutine until Resume is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedLineManager : MonoBehaviour {

	private Transform m_Transform;

	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	private tk2dPositionOnScreen m_PosOnScreen;

	public tk2dPositionOnScreen cachedPosOnScreen
	{
		get
		{
			if(m_PosOnScreen == null)
			{
				m_PosOnScreen = GetComponent<tk2dPositionOnScreen>();
			}
			return m_PosOnScreen;
		}
	}

	public tk2dSprite defaultLine;

	public float lineMoveSpeed;

	public int numberOfLines;
	public bool autoSetNumberOfLines = true;
	public int maxNumberOfLines = 50;

	private List<tk2dSprite> m_VisibleLines = new List<tk2dSprite>();
	private Queue m_LinesToReuse = new Queue();

	private bool m_IsPaused;

	private float m_StartPosition;
	private float m_EndPosition;

	void OnEnable()
	{
		if(defaultLine == null)
		{
			// Without a template there is nothing to clone, so the component disables itself
			// before any coroutine starts.
			enabled = false;
			return;
		}

		m_StartPosition = cachedTransform.position.x + defaultLine.GetComponent<tk2dSprite>().size.x;
		// Lines are recycled only after moving two screen widths plus one line width left of this
		// object.
		m_EndPosition = cachedTransform.position.x - (cachedPosOnScreen.cachedScreenWidth * 2) - defaultLine.GetComponent<tk2dSprite>().size.x;

		StartCoroutine(coAnimSpeedLines());
	}

	public void Pause()
	{
		m_IsPaused = true;
	}
	public void Resume()
	{
		m_IsPaused = false;
	}

	public void SpeedChanged(DragonController controller)
	{
		// Below 10% of max speed the count is 0. Above that, the 10%–100% range is rescaled to 0–1
		// and eased quadratically. For example, maxSpeed 10 and moveSpeed 5.5 give (5.5-1)/9 =
		// 0.5, then 0.25 × 50 = 12.5, floored to 12.
		numberOfLines = Mathf.FloorToInt
		(
			controller.moveSpeed / controller.maxSpeed > 0.1f ? 
			tk2dEasing.Ease
			(
			EasingDirection.In, 
			EasingType.Quadratic,
			0,
			maxNumberOfLines,
			(controller.moveSpeed - (controller.maxSpeed * 0.1f)) / (controller.maxSpeed - (controller.maxSpeed * 0.1f))
			)
			: 0f
		);
		if(numberOfLines < 0) { numberOfLines = 0; }
		// Min of two negatives picks the faster leftward speed, with a floor of 10% of max. For
		// example, moveSpeed 5 and maxSpeed 10 give min(-10, -1) = -10.
		lineMoveSpeed = Mathf.Min(-controller.moveSpeed * 2, -controller.maxSpeed * 0.1f);
	}

	private IEnumerator coAnimSpeedLines()
	{
		while(enabled)
		{
			while(m_IsPaused) { yield return 0; }
			if(m_VisibleLines.Count < numberOfLines)
			{
				tk2dSprite newLine = null;
				if(m_LinesToReuse.Count == 0)
				{
					newLine = Instantiate(defaultLine) as tk2dSprite;
					// Clones share the template's parent, so their localPosition is in the same
					// space.
					newLine.cachedTransform.parent = defaultLine.cachedTransform.parent;
				}
				else
				{
					newLine = m_LinesToReuse.Dequeue() as tk2dSprite;
				}
				if(newLine != null)
				{
					newLine.cachedTransform.localPosition = new Vector3(m_StartPosition, Random.Range(cachedPosOnScreen.cachedScreenHeight, -cachedPosOnScreen.cachedScreenHeight), newLine.cachedTransform.localPosition.z);
					// Alpha is reset because a reused line may have been faded out.
					newLine.color = new Color(newLine.color.r, newLine.color.g, newLine.color.b, 1f);
					newLine.cachedRenderer.enabled = true;
					m_VisibleLines.Add(newLine);
				}
			}

			// Iterating backwards keeps the remaining indices valid while Remove drops entries.
			for(int i = m_VisibleLines.Count - 1; i >= 0; i--)
			{
				tk2dSprite line = m_VisibleLines[i];
				// Dividing by 1/deltaTime scales the move by frame time, so lineMoveSpeed is per
				// second.
				line.cachedTransform.localPosition += new Vector3(lineMoveSpeed / (1f / Time.deltaTime), 0, 0);
				if(line.cachedTransform.position.x < m_EndPosition) 
				{
					line.cachedRenderer.enabled = false;
					m_LinesToReuse.Enqueue(line);
					m_VisibleLines.Remove(line);
					continue;
				}

				// Oldest lines beyond the target count fade to zero alpha. The duration is
				// |speed|/500, so speed -500 gives one second.
				if(m_VisibleLines.Count - i > numberOfLines && !line.isAnimatingColour)
				{
					line.PlayColourAnimation(line.color.r, line.color.g, line.color.b, 0f, Mathf.Abs(lineMoveSpeed / 500f));
				}
				else if(line.color.a <= 0)
				{
					// A fully faded line is hidden and queued for reuse, and its colour animation
					// duration is refreshed from the current speed.
					line.colourAnimDuration = Mathf.Abs(lineMoveSpeed / 500f);
					line.cachedRenderer.enabled = false;
					m_LinesToReuse.Enqueue(line);
					m_VisibleLines.Remove(line);
				}
			}

			yield return 0;
		}
	}
}
