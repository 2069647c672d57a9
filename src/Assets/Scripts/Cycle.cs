using UnityEngine;

namespace Ld31
{
	public class Cycle : Root
	{
		Animator clip;

		void Start()
		{
			clip = GetComponent<Animator>();

			Game.Clock.XInvokeRepeating(this, "PlayCycle", 2, 2);
		}

		void PlayCycle()
		{
			clip.Play("cycle");
		}

		void Update()
		{

		}
	}

}
