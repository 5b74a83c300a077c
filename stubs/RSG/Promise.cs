// Stand-in for RSG promises: a small working promise library (resolve, reject, then, catch, done, race).
using System;
using System.Collections.Generic;

namespace RSG
{
	public interface IPromise
	{
		IPromise Then(Action onResolved, Action<Exception> onRejected = null);
		IPromise Catch(Action<Exception> onRejected);
		void Done();
	}

	public interface IPromise<T>
	{
		IPromise Then(Action<T> onResolved, Action<Exception> onRejected = null);
		IPromise Catch(Action<Exception> onRejected);
		void Done();
	}

	public enum PromiseState { Pending, Rejected, Resolved }

	// Shared settle-and-notify logic; handlers added after settling run at once.
	public abstract class PromiseBase<T>
	{
		public PromiseState CurState { get; private set; }
		T value;
		Exception error;
		readonly List<Action> handlers = new List<Action>();

		protected void Settle(PromiseState state, T result, Exception ex)
		{
			if (CurState != PromiseState.Pending)
			{
				throw new InvalidOperationException("Attempt to settle a promise that is already " + CurState);
			}
			CurState = state;
			value = result;
			error = ex;
			var run = handlers.ToArray();
			handlers.Clear();
			foreach (var h in run)
			{
				h();
			}
		}

		protected IPromise Chain(Action<T> onResolved, Action<Exception> onRejected)
		{
			var next = new Promise();
			Action handler = () =>
			{
				try
				{
					if (CurState == PromiseState.Resolved)
					{
						onResolved?.Invoke(value);
						next.Resolve();
					}
					else if (onRejected != null)
					{
						onRejected(error);
						next.Resolve();
					}
					else
					{
						next.Reject(error);
					}
				}
				catch (Exception ex)
				{
					next.Reject(ex);
				}
			};
			if (CurState == PromiseState.Pending)
			{
				handlers.Add(handler);
			}
			else
			{
				handler();
			}
			return next;
		}

		/// <summary>
		/// Catch gives a plain IPromise that drops the resolved value, unlike RSG's generic Catch,
		/// which passes the value on.
		/// </summary>
		public IPromise Catch(Action<Exception> onRejected) { return Chain(null, onRejected); }

		// Ends a chain: an unhandled rejection is thrown.
		public void Done()
		{
			Chain(null, ex => throw ex);
		}
	}

	public class Promise : PromiseBase<object>, IPromise
	{
		public void Resolve() { Settle(PromiseState.Resolved, null, null); }
		public void Reject(Exception ex) { Settle(PromiseState.Rejected, null, ex); }
		public IPromise Then(Action onResolved, Action<Exception> onRejected = null) { return Chain(_ => onResolved?.Invoke(), onRejected); }
	}

	public class Promise<T> : PromiseBase<T>, IPromise<T>
	{
		public void Resolve(T value) { Settle(PromiseState.Resolved, value, null); }
		public void Reject(Exception ex) { Settle(PromiseState.Rejected, default(T), ex); }
		public IPromise Then(Action<T> onResolved, Action<Exception> onRejected = null) { return Chain(onResolved, onRejected); }

		public static IPromise<T> Resolved(T value)
		{
			var p = new Promise<T>();
			p.Resolve(value);
			return p;
		}

		public static IPromise<T> Rejected(Exception ex)
		{
			var p = new Promise<T>();
			p.Reject(ex);
			return p;
		}

		// Settles as the first of the given promises settles.
		public static IPromise<T> Race(params IPromise<T>[] promises)
		{
			// Given no promises, the result here stays pending for ever, unlike RSG, whose Race
			// throws when it gets none.
			var result = new Promise<T>();
			foreach (var p in promises)
			{
				p.Then(v => { if (result.CurState == PromiseState.Pending) result.Resolve(v); },
					ex => { if (result.CurState == PromiseState.Pending) result.Reject(ex); });
			}
			return result;
		}
	}
}
