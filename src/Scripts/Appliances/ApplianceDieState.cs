/*
 * Runs an appliance's death once its state machine enters this state. EnterState starts a
 * coroutine on the appliance that turns off its colliders and swaps its mouth and eye sprites to
 * sad and shut ones according to its type. The coroutine then makes the appliance fall and spin
 * frame by frame until its world y drops to -1500 or below, removes it from its column's tile and
 * destroys its GameObject. The fall starts from the appliance's shared currYVel, so it carries on
 * from any velocity it already had.
 */
using UnityEngine;
using System.Collections;

public class ApplianceDieState : BaseApplianceState
{
    public ApplianceDieState(BaseAppliance appliance) : base(appliance)
    {
    }

    public override void EnterState()
    {
        m_Appliance.StartCoroutine(this.coDie());
    }

    public IEnumerator coDie()
    {
        float spinSpeed = 50f;
        // Starting from the current z angle lets the spin continue from the present tilt without a
        // jump.
        float rotation = m_Appliance.cachedTransform.rotation.eulerAngles.z;
        m_Appliance.cachedCollider.enabled = false;
        if (m_Appliance.applianceType == Appliance.Bulb)
        {
            // Bulbs have a second collider on their body, so both are turned off for the falling
            // bulb.
            m_Appliance.cachedBody.collider.enabled = false;

            // Get Sad mouth sprite
            int spriteID = -1;
            m_Appliance.cachedMouth.TryGetSpriteIdByName ("Bulb mouth sad", out spriteID);
            m_Appliance.cachedMouth.spriteId = spriteID;
        }
        else
        {
            m_Appliance.cachedMouth.spriteId = m_Appliance.cachedSadMouth;
        }
        if (m_Appliance.applianceType == Appliance.Bulb)
        {
            m_Appliance.cachedEyes.spriteId = m_Appliance.cachedClosedEyes;
        }
        else if(m_Appliance.applianceType == Appliance.Phone)
        {
            int closedEyeID = -1;
            m_Appliance.cachedEyeLeft.TryGetSpriteIdByName ("Phone eye closed", out closedEyeID);
            m_Appliance.cachedEyeLeft.spriteId = closedEyeID;
            m_Appliance.cachedEyeRight.spriteId = closedEyeID;
        }
        else if(m_Appliance.applianceType == Appliance.Television)
        {
            int closedEyeID = -1;
            m_Appliance.cachedEyeLeft.TryGetSpriteIdByName ("TV eye shut", out closedEyeID);
            m_Appliance.cachedEyeLeft.spriteId = closedEyeID;
            m_Appliance.cachedEyeRight.spriteId = closedEyeID;
        }
        else if(m_Appliance.applianceType == Appliance.WashingMachine)
        {
            int closedEyeID = -1;
            m_Appliance.cachedEyeLeft.TryGetSpriteIdByName ("Washing machine eye shut", out closedEyeID);
            m_Appliance.cachedEyeLeft.spriteId = closedEyeID;
            m_Appliance.cachedEyeRight.spriteId = closedEyeID;
        }
        else
        {
            int closedEyeID = -1;
            // The sprite name comes from the GameObject name with its last "(Clone)"-length
            // characters removed; "Iron(Clone)" gives "Iron eye shut". Substring throws if the
            // name is shorter than that suffix.
            m_Appliance.cachedEyeLeft.TryGetSpriteIdByName ( m_Appliance.name.Substring(0, m_Appliance.name.Length - "(Clone)".Length) + " eye shut", out closedEyeID);
            m_Appliance.cachedEyeLeft.spriteId = closedEyeID;
            m_Appliance.cachedEyeRight.spriteId = closedEyeID;
        }
        
        while (m_Appliance.cachedTransform.position.y > -1500)
        {
            while (!m_Appliance.enabled || m_Appliance.isPaused) yield return 0;

            // Dividing by 1/deltaTime multiplies by deltaTime, so speed grows by fallVelocity per
            // second, capped at 1.4 times fallVelocity downward; with fallVelocity 1000 from rest,
            // the cap of -1400 is reached after 1.4 seconds.
            if ((m_Appliance.currYVel - (m_Appliance.fallVelocity / (1f/Time.deltaTime))) < -(m_Appliance.fallVelocity * 1.4f))
            {
                m_Appliance.currYVel = -(m_Appliance.fallVelocity * 1.4f);
            }
            else
            {
                m_Appliance.currYVel -= m_Appliance.fallVelocity / (1f/Time.deltaTime);
            }
            // The move is applied in local space, while the loop's stop test reads world y.
            m_Appliance.cachedTransform.localPosition += new Vector3(0, m_Appliance.currYVel / (1f/Time.deltaTime), 0);
            // The spin adds 50 degrees per second.
            rotation += spinSpeed / (1f/Time.deltaTime);
            // A Lerp factor of 1 returns the target rotation outright.
            m_Appliance.cachedTransform.rotation = Quaternion.Lerp(m_Appliance.cachedTransform.rotation, Quaternion.Euler(0, 0, rotation), 1f);
            yield return 0;
        }
        // Only an appliance registered in a column is removed, and only from tile 0 of that
        // column's last row.
        if (m_Appliance.columnData != null && m_Appliance.currentIndex != -1)
        {
            m_Appliance.columnData[m_Appliance.currentIndex].rows[m_Appliance.columnData[m_Appliance.currentIndex].rows.Length - 1].tiles[0].RemoveAIChar(m_Appliance);
        }
        GameObject.Destroy(m_Appliance.gameObject);
    }

    public override void ExitState ()
    {
    }

}
