/*
 * Registers each enabled light in the static AllLights set for as long as it stays enabled, and
 * caches its Light and Transform. The mesh controllers read the light type and forward direction
 * from these cached fields to build their rays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DranoRia.VertexShadowCaster {
	[RequireComponent(typeof(Light))]
	public class VertexShadowLightSource : MonoBehaviour {
		public static ICollection<VertexShadowLightSource> AllLights { get; private set; }

		static VertexShadowLightSource() {
			VertexShadowLightSource.AllLights = new HashSet<VertexShadowLightSource>();
		}

		[HideInInspector]
		public new Light light;

		[HideInInspector]
		public Transform transform;

		void OnEnable() {
			this.light = this.gameObject.GetComponent<Light>();
			this.transform = this.gameObject.GetComponent<Transform>();

			VertexShadowLightSource.AllLights.Add( this );
		}

		void OnDisable() {
			VertexShadowLightSource.AllLights.Remove( this );
		}
	}
}
