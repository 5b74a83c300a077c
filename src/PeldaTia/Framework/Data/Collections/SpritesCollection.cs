/*
 * Maps sprite usage types to sprites in a serializable list and looks them up by list position or
 * by usage type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Framework.Data.Collections
{
	[Serializable]
	public class SpritesCollection
	{
		#region Serialize fields
		[SerializeField]
		private List<SpriteProperty> sprites = new List<SpriteProperty>(1);
		#endregion Serialize fields

		#region Public properties
		public List<SpriteProperty> Sprites
		{
			get
			{
				if (sprites == null)
				{
					sprites = new List<SpriteProperty>(1);
				}

				return sprites;
			}
		}
		#endregion Public properties

		#region Public functions
		public Sprite GetSprite(int index)
		{
			// An out-of-range index throws; a null entry returns null.
			if (sprites[index] != null)
			{
				return sprites[index].Second;
			}

			return null;
		}

        public Sprite GetSprite(SpriteUsageTypes type)
        {
            // List.Find returns the first pair with this usage, or null when none matches; that
            // case is logged before null is returned.
            SpriteProperty result = sprites.Find(x => x.First == type);

            if (result != null)
            {
                return result.Second;
            }

            Debug.Log(string.Format("Sprite usage {0} not found.", type));

            return null;
        }
        #endregion Public functions
    }
}
