	/*
	 * Stores a character's local y offset back to the platform's starting height. Assigning
	 * cachedCharacter runs that calculation, so startY must be set first; while startY keeps its
	 * float.MaxValue default, the stored value is left unchanged.
	 */
	#region UsingDirectivesAndNamespace

using System;

using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0414	// variable not used

	#endregion

	public class MovablePlatform : MonoBehaviour
	{
		private Transform m_Transform = null;
		private BaseCharacter m_Character = null;
		private float m_CharStartY = 0.0f;
		
		public float startY = float.MaxValue;
		
		#region Member Methods
		
		public void SetCharStart()
		{
			if (!cachedCharacter || startY == float.MaxValue)
			{
				return;	
			}
			
			// Example: character y 5, platform y 3 and startY 1 give 5 - (3 - 1) = 3.
			m_CharStartY = cachedCharacter.cachedTransform.localPosition.y - (cachedTransform.localPosition.y - startY);
		}
		
		#endregion
		
		#region Accessors & Mutators
		
		public Transform cachedTransform {
			get {
				if (m_Transform == null)
				{
					m_Transform = GetComponent<Transform>();
				}
				
				return m_Transform;
			}
		}
		
		public BaseCharacter cachedCharacter	
		{
			get
			{
				return m_Character;
			}
			set
			{
				m_Character = value;
				SetCharStart();
			}	
		}
		
		public float charStartY
		{
			get
			{
				return m_CharStartY;
			}	
			set
			{
				m_CharStartY = value;
			}	
		}
		
		#endregion
	}
