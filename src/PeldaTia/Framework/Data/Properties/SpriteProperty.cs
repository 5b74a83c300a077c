/*
 * Pairs a sprite usage type with its Sprite.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class SpriteProperty : TupleDuoBlueprint<SpriteUsageTypes, Sprite>
    {
        public SpriteProperty() { }
        public SpriteProperty(SpriteUsageTypes type, Sprite icon) : base(type, icon) { }
    }
}
