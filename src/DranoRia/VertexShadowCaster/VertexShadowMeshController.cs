/*
 * Bakes shadowing into a mesh's vertex colors. When the watched mesh changes, it builds one
 * raycast element per vertex for each directional light and hands them to the shared
 * StagedComputationAgent as a Job whose function is ComputeElement. When the agent raises
 * OnJobComplete for that job, it counts the blocked rays per vertex and writes gray colors. Lights
 * and casters come from the static sets kept by VertexShadowLightSource and VertexShadowCaster,
 * and the controllers themselves are tracked in a static set for IsAnythingBusy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DranoRia.StagedComputationKit;

namespace DranoRia.VertexShadowCaster {
	[RequireComponent(typeof(MeshFilter))]
	public class VertexShadowMeshController : MonoBehaviour {
		public static ICollection<VertexShadowMeshController> AllShadowMeshControllers { get; private set; }
		static VertexShadowMeshController() {
			VertexShadowMeshController.AllShadowMeshControllers = new HashSet<VertexShadowMeshController>();
		}

		/// <summary>
		/// True when any registered controller still has a job pending.
		/// </summary>
		public static bool IsAnythingBusy {
			get {
				bool anythingBusy = false;
				foreach ( var meshController in VertexShadowMeshController.AllShadowMeshControllers ) {
					anythingBusy |= meshController.IsBusy;
				}

				return anythingBusy;
			}
		}
		public bool IsBusy {
			get { return ( this.job != null ); }
		}

		[HideInInspector]
		public new Collider collider;

		/// <summary>
		/// Gray level given to a vertex blocked from every light; the range keeps 255 - shadowFloor
		/// at least 1.
		/// </summary>
		[Range(0, 254)]
		public int shadowFloor;

		private StagedComputationAgent stagedComputationAgent;
		
		/// <summary>
		/// The agent is fetched in Awake because OnEnable, which runs after Awake, subscribes to
		/// its event.
		/// </summary>
		void Awake() {
			this.stagedComputationAgent = StagedComputationAgent.Instance;
		}
		
		void OnEnable() {
			this.stagedComputationAgent.OnJobComplete += this.HandleOnJobComplete;
			// The job withdrawn in OnDisable, whose completion could not be heard, starts again.
			if ( this.job != null ) {
				this.stagedComputationAgent.AddJob( this.job );
			}

			VertexShadowMeshController.AllShadowMeshControllers.Add( this );
		}
		
		void OnDisable() {
			this.stagedComputationAgent.OnJobComplete -= this.HandleOnJobComplete;
			if ( this.job != null ) {
				this.stagedComputationAgent.RemoveJob( this.job );
			}

			VertexShadowMeshController.AllShadowMeshControllers.Remove( this );
		}
		
		/// <summary>
		/// Ignores completions of other controllers' jobs and of jobs this controller has since
		/// replaced.
		/// </summary>
		private void HandleOnJobComplete(object sender, JobCompletionEventArgs e) {
			if ( e.job == this.job ) {
				var mesh = this.filter.mesh;
				var tallies = new int[mesh.vertexCount];
				foreach ( ComputationElement element in this.job.elements ) {
					// Counts, for each vertex, how many of its rays hit a caster; each vertex has
					// one element per directional light. Reading Value requires that every
					// element's result has been set.
					tallies[element.vertexIndex] += ( element.result.Value ) ? 1 : 0;
				}

				// Only directional lights add rays, so only they count.
				int nLights = 0;
				foreach ( VertexShadowLightSource shadowLight in VertexShadowLightSource.AllLights ) {
					nLights += ( shadowLight.light.type == LightType.Directional ) ? 1 : 0;
				}
				int shadowRange = 255 - this.shadowFloor;
				for ( int i = 0; i < tallies.Length; ++i ) {
					var tally = tallies[i];
					// Maps more hits to a darker gray. With shadowFloor 100 and nLights 2,
					// shadowRange is 155, so 0 hits give 255, 1 hit gives 100 + 155 / 2 = 177, and
					// 2 hits give 100. With no directional light nothing is shadowed: 255.
					tallies[i] = ( nLights == 0 ) ? 255 : this.shadowFloor + ( nLights - tally ) * shadowRange / nLights;
				}
				
				Color32[] vertexColors = new Color32[mesh.vertexCount];
				for ( int i=0; i<vertexColors.Length; ++i ) {
					// Since the tally never exceeds nLights, each value lies between shadowFloor
					// and 255, so the byte cast keeps it unchanged.
					byte value = ( byte )tallies[i];
					vertexColors[i] = new Color32( value, value, value, 255 );
				}

				mesh.colors32 = vertexColors;
				// Passing false sends the new colors to the GPU and keeps the mesh readable for
				// later vertex reads.
				mesh.UploadMeshData( false );
				
				// Clearing the job marks this controller idle for IsBusy.
				this.job = null;
			}
		}
		
		/// <summary>
		/// Runs as the job's function for each element. It casts from the world-space vertex toward
		/// the light and stops at the first caster whose collider is hit, so a true result means
		/// the vertex is blocked from that light.
		/// </summary>
		private void ComputeElement( object _element ) {
			var element = ( ComputationElement )_element;

			var ray = new Ray( element.position, element.rayNormal );
			RaycastHit hitInfo;
			var hitResult = false;
			foreach ( var shadowCaster in VertexShadowCaster.AllShadowCasters ) {
				hitResult = shadowCaster.collider.Raycast( ray, out hitInfo, element.maximumDistance );
				if ( hitResult ) {
					break;
				}
			}

			element.result = hitResult;
		}

		/// <summary>
		/// One raycast unit; result stays null until ComputeElement fills it.
		/// </summary>
		private class ComputationElement {
			public int vertexIndex;
			public Vector3 position;
			public Vector3 rayNormal;
			public float maximumDistance;
			public bool? result;
		}

		private MeshFilter filter;
		private ChangeMonitor monitor;
		private Job job;
		
		/// <summary>
		/// The filter and monitor are created on the first Update, and the monitor watches the
		/// filter's mesh.
		/// </summary>
		void Update() {
			if ( this.filter == null ) {
				this.filter = this.gameObject.GetComponent<MeshFilter>();
			}
			if ( this.monitor == null ) {
				this.monitor = new ChangeMonitor( true );
				this.monitor.Add( () => this.filter.mesh );
			}

			// When Evaluate reports true, the pending job is withdrawn from the agent and a new
			// job is built from the current vertices and lights.
			if ( this.monitor.Evaluate() ) {
				if ( this.job != null ) {
					this.stagedComputationAgent.RemoveJob( this.job );
					this.job = null;
				}

				var mesh = this.filter.mesh;
				var vertices = mesh.vertices;
				// Capacity is sized for one element per vertex per light; for example, 100
				// vertices and 2 lights give 200.
				int numRayCasts = vertices.Length * VertexShadowLightSource.AllLights.Count;

                var elements = new List<ComputationElement>(numRayCasts);
				// Mesh vertices are in local space, so this matrix places the ray origins in world
				// space, where the colliders are.
				var localToWorld = this.transform.localToWorldMatrix;
				foreach ( VertexShadowLightSource shadowLight in VertexShadowLightSource.AllLights ) {
					if ( shadowLight.light.type == LightType.Directional ) {
						// A directional light shines along its forward axis, so rays toward the
						// light take the opposite direction. A maximumDistance of float.MaxValue
						// lets any caster along that line count.
						var normal = shadowLight.transform.forward * -1;
						for ( int i=0; i<vertices.Length; ++i ) {
							var element = new ComputationElement {
								vertexIndex = i,
								position = localToWorld.MultiplyPoint3x4( vertices[i] ),
								rayNormal = normal,
								maximumDistance = float.MaxValue
							};
							elements.Add( element );
						}
					}
					else if ( shadowLight.light.type == LightType.Spot ) {
						// A spot light aborts this Update before a new job is made, while other
						// light types, such as point lights, add no elements.
						throw new NotSupportedException( "Spot lights are not supported." );
					}
				}

				// ComputeElement becomes the job's function, which the agent applies to the
				// elements.
				this.job = new Job(
					this.ComputeElement,
					elements
				);

				this.stagedComputationAgent.AddJob( this.job );
			}
		}
	}
}
