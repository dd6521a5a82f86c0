	/*
	 * Marks an object as a tile that MoveAndTile finds among its children, and caches its
	 * Transform on first access.
	 */
	#region UsingDirectivesAndNamespaces

using System;

using UnityEngine;

using Object = UnityEngine.Object;

	#endregion

	public class Tile : MonoBehaviour
	{
		private Transform m_Transform = null;

		#region Accessors & Mutators

		public new Transform cachedTransform {
			get {
				if (m_Transform == null)
				{
					m_Transform = GetComponent<Transform>();
				}
				
				return m_Transform;
			}
		}

		#endregion
	}
