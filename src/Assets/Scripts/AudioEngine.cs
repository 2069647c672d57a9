/*
 * Plays a sound for each game event: OnEnable hooks six handlers to static events of other classes
 * and OnDisable unhooks them, each handler playing its clip once on the AudioSource that Awake
 * fetched. The events are static and so outlive this component, and unhooking on disable keeps
 * them from calling an engine that is gone. Awake runs before OnEnable, so the source is set
 * before any sound can play.
 */
using System;
using UnityEngine;

namespace Ld31 {
	[RequireComponent(typeof(AudioSource))]
	public class AudioEngine : Root {

		public AudioClip Text;
		public AudioClip Select;
		public AudioClip Blocked;
		public AudioClip Build;
		public AudioClip Remove;
		public AudioClip Collect;

		AudioSource source;

		protected override void Awake () {
			base.Awake();
			source = GetComponent<AudioSource>();
		}

		void OnEnable () {
			TitleScreen.OnText += PlayText;
			Toolbar.OnSelect += PlaySelect;
			Interface.OnBlocked += PlayBlocked;
			MapGenerator.OnBuild += PlayBuild;
			MapGenerator.OnRemove += PlayRemove;
			Structure.OnCollect += PlayCollect;
		}

		void OnDisable () {
			TitleScreen.OnText -= PlayText;
			Toolbar.OnSelect -= PlaySelect;
			Interface.OnBlocked -= PlayBlocked;
			MapGenerator.OnBuild -= PlayBuild;
			MapGenerator.OnRemove -= PlayRemove;
			Structure.OnCollect -= PlayCollect;
		}

		void PlayText(object caller, EventArgs e) { source.PlayOneShot(Text); }
		void PlaySelect(object caller, EventArgs e) { source.PlayOneShot(Select); }
		void PlayBlocked(object caller, EventArgs e) { source.PlayOneShot(Blocked); }
		void PlayBuild(object caller, EventArgs e) { source.PlayOneShot(Build); }
		void PlayRemove(object caller, EventArgs e) { source.PlayOneShot(Remove); }
		void PlayCollect(object caller, EventArgs e) { source.PlayOneShot(Collect); }
	}
}
