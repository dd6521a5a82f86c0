	/*
	 * Disables this object's renderer when a trigger contact with another collider begins, and
	 * nothing here enables it again. The renderer is fetched on first use and cached.
	 */
	#region UsingDirectivesAndNamespace

using System;

using UnityEngine;

using Object = UnityEngine.Object;

	#endregion

	[RequireComponent(typeof(Collider))]
	public class CollisionHide : MonoBehaviour
	{
		private Renderer m_Renderer = null;

		#region - Callbacks


		private void OnTriggerEnter(Collider other)
		{
			cachedRenderer.enabled = false;
		}
		
		#endregion

		#region Accessors & Mutators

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
