/*
 * Shows text with a typewriter reveal: first the intro pages in order, then any message passed to
 * ShowMessage. The number of characters shown grows with the frames since lastClickFrame divided
 * by speed. A click during a reveal completes the text, and a click on a fully shown page moves to
 * the next page. Update computes shownString and OnGUI draws it. OnGUI raises OnText while
 * characters appear and when a message is closed. A zero population turns the message into a
 * game-over text.
 */
using System;
using UnityEngine;

namespace Ld31
{
	public class TitleScreen : Root 
	{
		public Texture2D TitleGraphic;

        /// <summary>
        /// Pages shown one after another at startup; the intro ends once currentPage reaches the
        /// array's Length.
        /// </summary>
        [NonSerialized]
        public string[] introTexts =
        {
        @"LOG ENTRY:
We have lived in the shelter state for countless generations -- for reasons we only know from ancient legend. Some tell of a great angst that took us and drove us, or as some say, called us underground. We have been content and society adapted. Yet unrest stirs in some. And most in me.

For many generations I will be the first to leave this underworld and venture forth, onto the surface, to reclaim what once was our home. I hope i will only be the first...

To that end I will begin by setting up a basic settlement to invite many more outside as it grows.

", @"GETTING STARTED:

There are four types of resources:
- Food (Grain, Meat, Fish)
- Materials (Wood, Stone, Iron)
- Labor (Manual, Skilled, Advaned)
- Goods (Tools, Toys, Jewels)

Build structures to produce ressources. Each structure requires ressources to operate. Balance production and consumption.

1.			 Place a campsite near some <Wood>,
			 <Dirt> and possibly a <Ruin> or <Cache>
			 for an early boost.
2.		 Add living quarters like a <Hut>.
3.		 and food supply like <Farm>.
4.		 Add other buildings.
5.		 Aim for balanced supply and demand. But
			 be careful, ressources are limited.

The game ends when the map is filled or the last settler is gone."
            };
        
        
        [NonSerialized] public string HelpText =
@"GETTING STARTED:

There are four types of resources:
- Food (Grain, Meat, Fish)
- Materials (Wood, Stone, Iron)
- Labor (Manual, Skilled, Advaned)
- Goods (Tools, Toys, Jewels)

Build structures to produce ressources. Each structure requires ressources to operate. Balance production and consumption.

1.			 Place a campsite near some <Wood>,
			 <Dirt> and possibly a <Ruin> or <Cache>
			 for an early boost.
2.		 Add living quarters like a <Hut>.
3.		 and food supply like <Farm>.
4.		 Add other buildings.
5.		 Aim for balanced supply and demand. But
			 be careful, ressources are limited.

The game ends when the map is filled or the last settler is gone.";

		/// <summary>
		/// A non-empty message means the message box is open; the Close button empties it.
		/// </summary>
		string message = string.Empty;
		string shownString;
		int currentPage;
		/// <summary>
		/// The frame at which the current reveal started.
		/// </summary>
		int lastClickFrame;

		/// <summary>
		/// Frames per revealed character. At 2.0, a 100-character page is fully shown 200 frames
		/// after it starts.
		/// </summary>
		public float speed = 2.0f;

		/// <summary>
		/// Opens the message box and restarts the reveal from the current frame.
		/// </summary>
		public void ShowMessage(string txt)
		{
			message = txt;
			lastClickFrame = Time.frameCount;
		}

		void Start()
		{

		}

		void Update()
		{
			if(currentPage<introTexts.Length)
			{
				// Example: 30 frames after the start with speed 2 gives 15 characters. The clamp
				// keeps the Substring length within 0..Length.
				shownString = introTexts[currentPage].Substring(0, (int)Mathf.Clamp((Time.frameCount - lastClickFrame) / speed, 0, introTexts[currentPage].Length));
				
				if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
				{
					if(shownString.Length<introTexts[currentPage].Length)
					{
						// Moving the start far into the past makes the next computation clamp to
						// the full length, so this click completes the page instead of skipping
						// it.
						lastClickFrame = -1000;
					}
					else
					{
						// Only a click on a fully shown page advances, and the next page's reveal
						// starts from this frame.
						currentPage++;
						lastClickFrame = Time.frameCount;
					}
				}
			}


			if(message.Length>0)
			{
				if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
				{
					// This compares against the previous frame's shownString, because the new one
					// is computed just below.
					if(shownString.Length<message.Length)
					{
						lastClickFrame = -1000;
					}
				}

				// This runs after the intro block, so while a message is open it overwrites any
				// intro text in shownString.
				shownString = message.Substring(0, (int)Mathf.Clamp((Time.frameCount - lastClickFrame) / speed, 0, message.Length));
			}


			// The text is rewritten every frame while population is zero or below, so Close clears
			// it only until the next Update.
			if(Game.Economy.Population<=0)
			{
				message = "GAME OVER\n\nEveryone is gone. Yet " + Game.Economy.PopulationMax + " fearless souls once lived outside. " +
					"Maybe soon someone will try again.";
			}
		}

		void OnGUI()
		{
			GUI.skin = Game.Config.Skin;
			// Centres the title graphic horizontally, with its vertical centre 32 pixels from the
			// top.
			GUI.Label(new Rect(Screen.width / 2 - TitleGraphic.width / 2, 32 - TitleGraphic.height / 2, TitleGraphic.width + 4, TitleGraphic.height + 4), TitleGraphic);


            if (currentPage < introTexts.Length)
            {
                // Fires OnText on every fourth frame while characters are still appearing.
                if(shownString.Length < introTexts[currentPage].Length && Time.frameCount % 4 == 0)
                    if (OnText != null)
                        OnText(this, EventArgs.Empty);

                GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 250, 500, 500), shownString);
            }


			if(message.Length>0)
			{
				if(shownString.Length<message.Length && Time.frameCount % 4 == 0)
					if(OnText!=null)
						OnText(this, EventArgs.Empty);
				
				GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 250, 500, 500), shownString);
				
				if(GUI.Button(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 250 - 38, 100, 32), "Close"))
				{
					if(OnText!=null)
						OnText(this, EventArgs.Empty);


					message = string.Empty;
				}
			}
		}


		/// <summary>
		/// Static event raised during reveals and on Close.
		/// </summary>
		public static event EventHandler OnText;
	}
}
