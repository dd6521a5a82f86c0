/*
 * Plain keyframe data: BaseFrameData holds one part's pose, and BaseCharacterAnimationFrame groups
 * a set of those poses with a duration.
 */
using UnityEngine;

public class BaseFrameData
{
   /// <summary>
   /// Constructors that take no id leave it at -1.
   /// </summary>
   public int id = -1;
   public Vector3 position;
   public float rotation = 0f;
   /// <summary>
   /// Every constructor derives this from rotation as a turn about Z, so 90 gives a quarter turn in
   /// the 2D plane, and later changes to rotation do not update it.
   /// </summary>
   public Quaternion qRotation;
   public bool rendererEnabled = true;
   public Vector3 scale = Vector3.one;
   public Color colour;

   public BaseFrameData( Vector3 pos, float rot, bool renderEnabled )
   {
      position = pos;
      rotation = rot;
      qRotation = Quaternion.Euler( 0, 0, rot );
      rendererEnabled = renderEnabled;
   }

   public BaseFrameData( int newID, Vector3 pos, float rot, bool renderEnabled ) : this( newID, pos, rot, Vector3.one, renderEnabled ) { }

   public BaseFrameData( int newID, Vector3 pos, float rot, Vector3 newScale, bool renderEnabled )
   {
      id = newID;
      position = pos;
      rotation = rot;
      qRotation = Quaternion.Euler( 0, 0, rot );
      scale = newScale;
      rendererEnabled = renderEnabled;
   }

   public BaseFrameData( Vector3 pos, float rot, Vector3 newScale, bool renderEnabled )
      : this( -1, pos, rot, newScale, renderEnabled ) { }

   /// <summary>
   /// The copy goes through the id constructor, so colour is not carried over and qRotation is
   /// rebuilt from rotation.
   /// </summary>
   public BaseFrameData( BaseFrameData other )
      : this( other.id, other.position, other.rotation, other.scale, other.rendererEnabled ) { }
}

public class BaseCharacterAnimationFrame
{
   public float duration;
   public BaseFrameData[] data;

   public BaseCharacterAnimationFrame()
   {
      duration = 0f;
   }

   public BaseCharacterAnimationFrame( float dur, BaseFrameData[] dat )
   {
      duration = dur;
      data = dat;
   }
}
