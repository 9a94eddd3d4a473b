/*
 * Runs queued Jobs a bounded number of elements per frame, first come first served, and raises
 * OnJobComplete when a job's last element is done. One agent exists, made when first asked for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DranoRia.StagedComputationKit {
	public class StagedComputationAgent : MonoBehaviour {
		private static StagedComputationAgent instance;
		public static StagedComputationAgent Instance {
			get {
				if ( StagedComputationAgent.instance == null ) {
					var agentObject = new GameObject( "StagedComputationAgent" );
					DontDestroyOnLoad( agentObject );
					StagedComputationAgent.instance = agentObject.AddComponent<StagedComputationAgent>();
				}
				return StagedComputationAgent.instance;
			}
		}

		public event EventHandler<JobCompletionEventArgs> OnJobComplete;

		public int elementsPerFrame = 1000;

		private readonly List<KeyValuePair<Job, IEnumerator>> pending = new List<KeyValuePair<Job, IEnumerator>>();

		public void AddJob( Job job ) {
			this.pending.Add( new KeyValuePair<Job, IEnumerator>( job, job.elements.GetEnumerator() ) );
		}

		public void RemoveJob( Job job ) {
			this.pending.RemoveAll( entry => entry.Key == job );
		}

		void Update() {
			int budget = this.elementsPerFrame;
			while ( this.pending.Count > 0 ) {
				var entry = this.pending[0];
				while ( budget > 0 && entry.Value.MoveNext() ) {
					entry.Key.function( entry.Value.Current );
					--budget;
				}
				if ( budget == 0 ) {
					return;
				}
				this.RemoveJob( entry.Key );
				var handler = this.OnJobComplete;
				if ( handler != null ) {
					handler( this, new JobCompletionEventArgs( entry.Key ) );
				}
			}
		}
	}
}
