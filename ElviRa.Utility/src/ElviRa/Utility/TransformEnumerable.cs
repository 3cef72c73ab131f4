/*
 * Two lazy wrappers apply a transform to each element of another sequence as it is read: a
 * non-generic one driven by an ITransformer, and a generic one driven by a Func<S, D>. Nothing is
 * transformed until an enumerator's Current is read, and each read of Current runs the transform
 * again. Each GetEnumerator call opens a new enumerator on the wrapped sequence, so every ToArray
 * call enumerates the source again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace ElviRa.Utility {
	public class TransformEnumerable : System.Collections.IEnumerable {
		private System.Collections.IEnumerable _wrapped;
		private ITransformer _xform;
		
		protected System.Collections.IEnumerable Wrapped {
			get { return _wrapped; }
		}

		protected ITransformer XForm {
			get { return _xform; }
		}

		public TransformEnumerable(System.Collections.IEnumerable wrapped, ITransformer xform) {
			_wrapped = wrapped;
			_xform = xform;
		}
		
		public object[] ToArray() {
			var array = new ArrayList();
			// foreach disposes the TransformEnumerator at the end, and that disposal is passed on
			// to the wrapped enumerator when the wrapped enumerator supports it.
			foreach(object element in this)
				array.Add(element);
			return array.ToArray();
		}

		public T[] ToArray<T>() {
			var array = new ArrayList();
			foreach(object element in this)
				array.Add(element);
			// ArrayList.ToArray(Type) copies the elements into a T[]; an element that cannot be
			// stored as T throws InvalidCastException.
			return (T[]) array.ToArray(typeof(T));
		}
		
		private class TransformEnumerator : System.Collections.IEnumerator, System.IDisposable {
			private System.Collections.IEnumerator _wrapped;
			private ITransformer _xform;
			
			public TransformEnumerator(System.Collections.IEnumerator wrapped, ITransformer xform) {
				_wrapped = wrapped;
				_xform = xform;
			}

			public object Current {
				get {
					return _xform.Transform(_wrapped.Current);
				}
			}
			
			public bool MoveNext() {
				return _wrapped.MoveNext();
			}
			
			public void Reset() {
				_wrapped.Reset();
			}
			
			/// <summary>
			/// The non-generic IEnumerator does not extend IDisposable, so disposal is passed on
			/// only when the wrapped enumerator implements it.
			/// </summary>
			public void Dispose() {
				if(_wrapped is IDisposable)
					((IDisposable) _wrapped).Dispose();
			}
		}

		public System.Collections.IEnumerator GetEnumerator() {
			return new TransformEnumerator(Wrapped.GetEnumerator(), _xform);
		}
	}

	public class TransformEnumerable<S,D> : System.Collections.Generic.IEnumerable<D>
	{
		private System.Collections.Generic.IEnumerable<S> _wrapped;
		private readonly Func<S, D> _xform;

		protected System.Collections.Generic.IEnumerable<S> Wrapped
		{
			get { return _wrapped; }
		}

		public TransformEnumerable(System.Collections.Generic.IEnumerable<S> wrapped, Func<S, D> xform)
		{
			_wrapped = wrapped;
			_xform = xform;
		}

		public D[] ToArray()
		{
			var array = new System.Collections.Generic.List<D>();
			foreach (var element in this)
				array.Add(element);
			return array.ToArray();
		}

		#region Implementation of IEnumerable

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		private class TransformEnumerator : System.Collections.Generic.IEnumerator<D>
		{
			private System.Collections.Generic.IEnumerator<S> _wrapped;
			private readonly Func<S, D> _xform;

			public TransformEnumerator(System.Collections.Generic.IEnumerator<S> wrapped, Func<S, D> xform)
			{
				_wrapped = wrapped;
				_xform = xform;
			}

			#region Implementation of IEnumerator

			public bool MoveNext()
			{
				return _wrapped.MoveNext();
			}

			public void Reset()
			{
				_wrapped.Reset();
			}

			object System.Collections.IEnumerator.Current
			{
				// The non-generic Current goes through the generic one, so both paths run _xform
				// exactly once per read.
				get { return ((System.Collections.Generic.IEnumerator<D>) this).Current; }
			}

			#endregion

			#region Implementation of IDisposable

			public void Dispose()
			{
			}

			#endregion

			#region Implementation of IEnumerator<D>

			D System.Collections.Generic.IEnumerator<D>.Current
			{
				// The transform runs on every read, so a caller that reads Current twice for one
				// element gets two separate results.
				get { return _xform(_wrapped.Current); }
			}

			#endregion
		}

		#region Implementation of IEnumerable<D>

		public System.Collections.Generic.IEnumerator<D> GetEnumerator()
		{
			return new TransformEnumerator(Wrapped.GetEnumerator(), _xform);
		}

		#endregion
	}
}
