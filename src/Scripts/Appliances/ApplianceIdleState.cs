/*
 * Picks an idle behaviour by appliance type when the state is entered: bulbs bob up and down,
 * while iron, oven, washing machine, phone and television wait for their target to come within a
 * random horizontal distance, then appear at a height of 1000 and switch to Move. Hair dryers and
 * any type not listed start nothing. Both coroutines end once currentState is no longer Idle.
 */
using UnityEngine;
using System.Collections;

public class ApplianceIdleState : BaseApplianceState
{
    public ApplianceIdleState(BaseAppliance appliance) : base(appliance)
    {
    }

    public override void EnterState()
    {
        switch (m_Appliance.applianceType)
        {
            case Appliance.Bulb:
                m_Appliance.StartCoroutine(coHoverBulb());
                break;
            case Appliance.HairDryer:
                break;
            case Appliance.Iron:
            case Appliance.Oven:
            case Appliance.WashingMachine:
            case Appliance.Phone:
            case Appliance.Television:
				m_Appliance.StartCoroutine(coWaitToCrush());
                break;
        }
    }

    public IEnumerator coHoverBulb()
    {
        bool animForwards = true;
        float duration = 2;
        // Starting t halfway makes the first eased value land on startY, so the bob begins without
        // a jump.
        float t = duration / 2;
        float startY = m_Appliance.cachedTransform.localPosition.y;
        while (m_Appliance != null && m_Appliance.currentState == ApplianceState.Idle)
        {
            while (!m_Appliance.enabled || m_Appliance.isPaused) yield return 0;

            // t ping-pongs between 0 and 2, so one full down-and-up swing takes 4 seconds and
            // spans 80 units.
            t += (animForwards) ? Time.deltaTime : -(Time.deltaTime);

            if (animForwards && t > duration)
            {
                t = duration;
                animForwards = false;
            }
            else if (!animForwards && t < 0)
            {
                t = 0;
                animForwards = true;
            }
            m_Appliance.cachedTransform.localPosition = new Vector3(
                    m_Appliance.cachedTransform.localPosition.x,
                    tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, startY + 40, startY - 40, t / duration),
                    m_Appliance.cachedTransform.localPosition.z);
            yield return 0;
        }
    }

	public IEnumerator coWaitToCrush()
	{
        // The trigger distance is drawn once per entry into Idle.
        float fallDist = Random.Range(600f, 1500f);
        while (m_Appliance != null && m_Appliance.currentState == ApplianceState.Idle)
        {
            // Wait if paused
            while (m_Appliance.isPaused) yield return 0;

            if (m_Appliance.target == null)
            {
                // Losing the target removes the appliance before it ever appears.
                GameObject.Destroy(m_Appliance.gameObject);
                yield break;
            }

            // xDist is positive when the appliance is right of the target; any negative value also
            // passes the test below.
            float xDist = m_Appliance.cachedTransform.position.x - m_Appliance.target.position.x;
            if (xDist < fallDist)
            {
                break; // change state
            }
            // Two yields mean the distance is checked every other frame.
            yield return 0;
            yield return 0;
        }
        // Unity's bool conversion is false for a destroyed appliance.
        if (m_Appliance)
        {
            m_Appliance.cachedTransform.position = new Vector3(
                m_Appliance.cachedTransform.position.x,
                1000,
                m_Appliance.cachedTransform.position.z);
			
			m_Appliance.Show();
			switch (m_Appliance.applianceType)
			{
				case Appliance.Iron:
				case Appliance.Oven:
				case Appliance.Phone:
				case Appliance.Television:
				case Appliance.WashingMachine:
					// These five types get a pauseTime of 1 before moving.
					m_Appliance.pauseTime = 1;
					break;
			}
			m_Appliance.SetState(ApplianceState.Move);
		}
    }

    public override void ExitState()
    {}
}
