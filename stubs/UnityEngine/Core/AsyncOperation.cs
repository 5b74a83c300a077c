// Stand-in for UnityEngine.AsyncOperation: progress, isDone, allowSceneActivation and the completed event.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		Action<AsyncOperation> onCompleted;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (isDone) value(this);
				else onCompleted += value;
			}
			remove { onCompleted -= value; }
		}

		internal void Complete()
		{
			progress = 1f;
			isDone = true;
			Action<AsyncOperation> handlers = onCompleted;
			onCompleted = null;
			handlers?.Invoke(this);
		}
	}
}
