/*
 * Pairs an action with the elements it is applied to, as the unit handed to the staged computation
 * agent.
 */
using System;
using System.Collections;

namespace DranoRia.StagedComputationKit {
	public class Job {
		public readonly Action<object> function;
		public readonly IEnumerable elements;

		public Job( Action<object> function, IEnumerable elements ) {
			this.function = function;
			this.elements = elements;
		}
	}
}
