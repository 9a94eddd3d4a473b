/*
 * Watches values read through functions and tells, at each Evaluate, whether any differs from its
 * value at the previous Evaluate. The first Evaluate reports what the constructor was told.
 */
using System;
using System.Collections.Generic;

namespace DranoRia.StagedComputationKit {
	public class ChangeMonitor {
		private readonly bool reportFirst;
		private bool evaluated;
		private readonly List<Func<object>> watched = new List<Func<object>>();
		private readonly List<object> lastValues = new List<object>();

		public ChangeMonitor( bool reportFirst ) {
			this.reportFirst = reportFirst;
		}

		public void Add( Func<object> value ) {
			this.watched.Add( value );
			this.lastValues.Add( null );
		}

		public bool Evaluate() {
			bool changed = false;
			for ( int i = 0; i < this.watched.Count; ++i ) {
				object value = this.watched[i]();
				changed |= !object.Equals( value, this.lastValues[i] );
				this.lastValues[i] = value;
			}
			if ( !this.evaluated ) {
				this.evaluated = true;
				return this.reportFirst;
			}
			return changed;
		}
	}
}
