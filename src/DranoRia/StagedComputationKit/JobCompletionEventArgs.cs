/*
 * Event data that identifies which Job an OnJobComplete notification refers to.
 */
using System;

namespace DranoRia.StagedComputationKit {
	public class JobCompletionEventArgs : EventArgs {
		public readonly Job job;

		public JobCompletionEventArgs( Job job ) {
			this.job = job;
		}
	}
}
