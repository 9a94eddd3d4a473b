/*
 * Keeps a static set of every enabled caster, adding it in OnEnable and removing it in OnDisable.
 * Each caster caches its Collider, so the mesh controllers' raycasts can test that collider
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DranoRia.VertexShadowCaster {
	[RequireComponent(typeof(Collider))]
	public class VertexShadowCaster : MonoBehaviour {
		public static ICollection<VertexShadowCaster> AllShadowCasters { get; private set; }

		static VertexShadowCaster() {
			VertexShadowCaster.AllShadowCasters = new HashSet<VertexShadowCaster>();
		}

		[HideInInspector]
		public new Collider collider;

		void OnEnable() {
			this.collider = this.gameObject.GetComponent<Collider>();

			VertexShadowCaster.AllShadowCasters.Add( this );
		}

		void OnDisable() {
			VertexShadowCaster.AllShadowCasters.Remove( this );
		}
	}
}
