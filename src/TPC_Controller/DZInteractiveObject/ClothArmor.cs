/*
 * Wearable armor that carries an appearance index and a block power, which is 0.5 unless the
 * constructor sets it. It subscribes to its own add and remove interaction events on construction
 * and unsubscribes in Destroy. When an on-body hold ends, every block interaction that targets
 * this armor is broken, so taking the armor off stops it from blocking.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class ClothArmor : TakebleObject
	{
		private int _appearance;

		private float _blockPower = 0.5f;

		public float BlockPower
		{
			get
			{
				return this._blockPower;
			}
		}

		public int Appearance
		{
			get
			{
				return this._appearance;
			}
		}

		public ClothArmor(int appearance, float blockPower, Transform takebleObjectTransform) : base(takebleObjectTransform)
		{
			this._blockPower = blockPower;
			this._appearance = appearance;
			base.OnAddActiveInteraction += this.OnAddInteraction;
			base.OnRemoveActiveInteraction += this.OnRemoveInteraction;
		}

		public override void Destroy()
		{
			base.Destroy();
			base.OnAddActiveInteraction -= this.OnAddInteraction;
			base.OnRemoveActiveInteraction -= this.OnRemoveInteraction;
		}

		private void OnAddInteraction(Interaction intr)
		{
		}

		private void OnRemoveInteraction(Interaction intr)
		{
			HoldInteraction holdInteraction = intr as HoldInteraction;
			if (holdInteraction != null)
			{
				// Only on-body holds are handled here; a hand hold ending leaves active blocks
				// untouched.
				if (holdInteraction.TakingType == TakingTypes.onBody)
				{
					foreach (Interaction interaction in this.ActiveInteractions)
					{
						if (interaction is BlockInteraction)
						{
							if (interaction.SubmessiveObject == this)
							{
								interaction.Break();
							}
						}
					}
				}
			}
		}
	}
}
