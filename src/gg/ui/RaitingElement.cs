/*
 * Shows a ranking badge. SetPlace chooses a sprite for a zero-based position: places 0, 1 and 2
 * get their own markers and every other value gets the generic one. It looks up the RatingCounter
 * image child when no image is assigned.
 */
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

namespace gg.ui
{
	[DisallowMultipleComponent]
    public class RaitingElement : MonoBlueprint
    {
	    [SerializeField] 
		private Image ratingBackground;

	    [Space(10),SerializeField]
		private Sprite firstPlaceMarker;
	    [SerializeField]
		private Sprite secPlaceMarker;
	    [SerializeField]
		private Sprite thirdPlaceMarker;
	    [SerializeField]
		private Sprite otherPlaceMarker;

	    // Update is called once per frame
	    private void Update ()
	    {
		    UpdateUI();
	    }

		protected override void GetReferences()
	    {
	    	// SetPlace calls this first, so the image is found before a sprite is set; an image
	    	// already assigned is kept.
	    	if (!ratingBackground)
	    	{
				ratingBackground = transform.Find("RatingCounter").GetComponent<Image>();
			}
		}

	    private void UpdateUI()
	    {
		    
	    }

		public void SetPlace(int position)
		{
			GetReferences();
			switch (position)
			{
				case 0:
					ratingBackground.sprite = firstPlaceMarker;
					break;
				case 1:
					ratingBackground.sprite = secPlaceMarker;

					break;
				case 2:
					ratingBackground.sprite = thirdPlaceMarker;
					break;
				default:
					ratingBackground.sprite = otherPlaceMarker;
					break;
			}
		}
    }
}
