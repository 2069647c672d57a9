/*
 * Repeats calls on game time: XInvokeRepeating finds the named method, private ones too, and
 * records when it is first due. Update invokes each due call and moves its time on by the repeat
 * rate, and XCancelInvoke drops every call of a target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace Ld31 {
	public class Clock : Root {

		class Call {
			public MonoBehaviour Target;
			public MethodInfo Method;
			public float Next;
			public float RepeatRate;
		}

		List<Call> calls = new List<Call>();

		// Calls the target's method after time seconds of game time, then every repeatRate seconds.
		public void XInvokeRepeating(MonoBehaviour target, string method, float time, float repeatRate) {
			calls.Add(new Call {
				Target = target,
				Method = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
				Next = Time.time + time,
				RepeatRate = repeatRate
			});
		}

		public void XCancelInvoke(MonoBehaviour target) {
			calls.RemoveAll((Call call) => call.Target == target);
		}

		void Update () {
			// Iterates over a copy, so an invoked method may add or cancel calls while the loop
			// runs.
			foreach(Call call in calls.ToArray()) {
				if(call.Next <= Time.time) {
					call.Next += call.RepeatRate;
					call.Method.Invoke(call.Target, null);
				}
			}
		}
	}
}
