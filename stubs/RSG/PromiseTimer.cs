// Stand-in for RSG's PromiseTimer: promises resolved once the time fed to Update has passed.
using System.Collections.Generic;

namespace RSG
{
	public class PromiseTimer
	{
		float now;
		readonly List<KeyValuePair<float, Promise>> waiting = new List<KeyValuePair<float, Promise>>();

		public IPromise WaitFor(float seconds)
		{
			var p = new Promise();
			waiting.Add(new KeyValuePair<float, Promise>(now + seconds, p));
			return p;
		}

		public void Update(float deltaTime)
		{
			now += deltaTime;
			var due = waiting.FindAll(w => w.Key <= now);
			waiting.RemoveAll(w => w.Key <= now);
			foreach (var w in due)
			{
				w.Value.Resolve();
			}
		}
	}
}
