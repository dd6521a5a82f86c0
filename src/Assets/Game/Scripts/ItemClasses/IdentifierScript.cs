	/*
	 * Component that holds an integer id for its GameObject, -1 when not set, and caches its
	 * Renderer.
	 */
	#region UsingDirectiviesAndNamespace
	
using System;

using UnityEngine;

using Object = System.Object;

#pragma warning disable 0414

	#endregion

	#region Class IdentifierScript

	public class IdentifierScript : MonoBehaviour
	{
		#region MemberVariables
		
		private Renderer m_Renderer = null;

		/// <summary>
		/// A value that identifiys this object.
		/// </summary>
		public int id = -1;

		#endregion

		#region Accessors & Mutators

		/// <summary>
		/// The lookup is retried on each access for as long as no Renderer is found.
		/// </summary>
		public Renderer cachedRenderer { 
			get {
				if (m_Renderer == null)
				{
					m_Renderer = GetComponent<Renderer>();
				}
				
				return m_Renderer;
			}
		}
		
		#endregion 
	}

	#endregion
