/*
 * When a collider tagged Player enters this trigger, stores its BaseCharacter on the parent's
 * MovablePlatform, which is looked up once and cached.
 */
using UnityEngine;
using System;

public class Train1Collided : MonoBehaviour
{
    private MovablePlatform m_Platform;

    void OnTriggerEnter( Collider other )
    {
        if( other.tag.Equals("Player" ) )
        {
            cachedPlatform.cachedCharacter = other.GetComponent<BaseCharacter>();
        }
    }

    public MovablePlatform cachedPlatform
    {
        get
        {
            if( m_Platform == null )
            {
                m_Platform = transform.parent.GetComponent<MovablePlatform>();
            }

            return m_Platform;
        }
    }
}
