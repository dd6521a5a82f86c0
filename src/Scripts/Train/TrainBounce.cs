/*
 * Makes a train of tiles bounce in a ripple: coMoveTrain repeatedly picks a random height and,
 * from the last tile to the first, starts a short rise and fall on each tile through
 * coMoveTrainPart. A character recorded on a tile's MovablePlatform is lifted and lowered by the
 * same amount. The MoveAndTile component on this object supplies the tiles, and Start also
 * subscribes to its TileMovedToEnd event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class TrainBounce : MonoBehaviour
{
    private Transform m_Transform;
    private MoveAndTile m_MoveAndTile;

    void Start()
    {
        StartCoroutine( coMoveTrain() );
        cachedMoveAndTile.TileMovedToEnd += TileRelocated;
    }

    public void TileRelocated( MoveAndTile sender, Tile tile, Direction side )
    {
        tile.cachedTransform.localPosition = new Vector3( tile.cachedTransform.localPosition.x, tile.cachedTransform.localPosition.y, tile.cachedTransform.localPosition.z );
    }

    public IEnumerator coMoveTrain()
    {
        while( enabled )
        {
            // One height between 5 and 20 is shared by every tile in a pass, so the ripple is
            // even.
            float moveHeight = UnityEngine.Random.Range( 5f, 20f );

            // Reading cachedMoveAndTile here fills m_MoveAndTile, which the calls below use
            // directly.
            for( int i = cachedMoveAndTile.cachedTiles.Count - 1; i >= 0; i-- )
            {
                yield return new WaitForSeconds( 0.05f );

                // Later tiles bounce concurrently, started 0.05 s apart; only index 0 is awaited,
                // so the next pass begins after the ripple reaches the first tile and it lands.
                if( i == 0 )
                {
                    yield return StartCoroutine( coMoveTrainPart( m_MoveAndTile.cachedTiles[i].cachedTransform, moveHeight ) );
                }
                else
                {
                    StartCoroutine( coMoveTrainPart( m_MoveAndTile.cachedTiles[i].cachedTransform, moveHeight ) );
                }
            }

            // Random.Range(0, 0.3f) resolves to the float overload, giving a pause of 0 to 0.3 s
            // between passes.
            yield return new WaitForSeconds( UnityEngine.Random.Range( 0, 0.3f ) );
        }
    }

    public System.Collections.IEnumerator coMoveTrainPart( Transform part, float height )
    {
        float startY = part.localPosition.y;
        MovablePlatform plat = part.GetComponent<MovablePlatform>();
        // The platform gets its start height and SetCharStart is called before any movement, ahead
        // of the reads of plat.charStartY below.
        plat.startY = startY;
        plat.SetCharStart();
        float t = 0;
        float duration = 0.1f;

        // Rise: quadratic ease-out from startY to startY + height over 0.1 s; with startY 2 and
        // height 10 the tile peaks at 12.
        while( t < duration )
        {
            t += Time.deltaTime;
            if( t > duration )
            {
                t = duration;
            }

            part.localPosition = new Vector3( part.localPosition.x, tk2dEasing.Ease( EasingType.Quadratic, EasingDirection.Out, startY, startY + height, t / duration ), part.localPosition.z );
            // The character is moved by the same eased offset from its own start height, so it
            // rides the tile.
            if( plat.cachedCharacter != null )
            {
                plat.cachedCharacter.cachedTransform.localPosition = new Vector3( plat.cachedCharacter.cachedTransform.localPosition.x, tk2dEasing.Ease( EasingType.Quadratic, EasingDirection.Out, plat.charStartY, plat.charStartY + height, t / duration ), plat.cachedCharacter.cachedTransform.localPosition.z );
            }

            yield return 0;
        }

        t = 0;
        duration = 0.15f;

        // Fall: quadratic ease-in back to startY over 0.15 s, so one bounce takes about 0.25 s and
        // the clamp on t leaves the tile exactly at startY.
        while( t < duration )
        {
            t += Time.deltaTime;
            if( t > duration )
            {
                t = duration;
            }

            part.localPosition = new Vector3( part.localPosition.x, tk2dEasing.Ease( EasingType.Quadratic, EasingDirection.In, startY + height, startY, t / duration ), part.localPosition.z );
            if( plat.cachedCharacter != null )
            {
                plat.cachedCharacter.cachedTransform.localPosition = new Vector3( plat.cachedCharacter.cachedTransform.localPosition.x, tk2dEasing.Ease( EasingType.Quadratic, EasingDirection.In, plat.charStartY + height, plat.charStartY, t / duration ), plat.cachedCharacter.cachedTransform.localPosition.z );
            }

            yield return 0;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if( m_Transform == null )
            {
                m_Transform = GetComponent<Transform>();
            }

            return m_Transform;
        }
    }

    /// <summary>
    /// Looked up once on this object and cached.
    /// </summary>
    public MoveAndTile cachedMoveAndTile
    {
        get
        {
            if( m_MoveAndTile == null )
            {
                m_MoveAndTile = GetComponent<MoveAndTile>();
            }

            return m_MoveAndTile;
        }
    }
}
