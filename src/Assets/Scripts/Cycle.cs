/*
 * Schedules PlayCycle through Game.Clock with a 2 delay and a 2 interval, so the Animator's
 * "cycle" state replays repeatedly.
 */
using UnityEngine;

namespace Ld31
{
	public class Cycle : Root
	{
		Animator animator;

		void Start()
		{
			animator = GetComponent<Animator>();

			Game.Clock.XInvokeRepeating(this, "PlayCycle", 2, 2);
		}

		void PlayCycle()
		{
			animator.Play("cycle");
		}

		void Update()
		{

		}
	}

}
