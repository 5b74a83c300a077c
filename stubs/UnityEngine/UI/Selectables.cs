// Stand-in for UnityEngine.UI's Selectable, Button, SpriteState, Toggle and Slider: their state and events; clicks reach them through ExecuteEvents.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		/// <summary>
		/// Unity's SpriteState also has pressed and selected sprites.
		/// </summary>
		public Sprite highlightedSprite;
		public Sprite disabledSprite;
	}

	public class Selectable : UIBehaviour
	{
		/// <summary>
		/// Unity's Transition also has Animation, which is missing here.
		/// </summary>
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2
		}

		[SerializeField]
		private bool m_Interactable = true;

		[SerializeField]
		private Transition m_Transition = Transition.ColorTint;

		[SerializeField]
		private SpriteState m_SpriteState;

		[SerializeField]
		private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		public SpriteState spriteState
		{
			get { return m_SpriteState; }
			set { m_SpriteState = value; }
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic; }
			set { m_TargetGraphic = value; }
		}

		// Interactable itself and not blocked by a non-interactable CanvasGroup above it.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
			{
				return false;
			}

			foreach (var group in GetComponentsInParent<CanvasGroup>())
			{
				if (!group.interactable)
				{
					return false;
				}
			}

			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		/// <summary>
		/// eventData is not read here, whereas Unity's Button acts only on the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				m_OnClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField]
		private bool m_IsOn;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}

				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		/// <summary>
		/// eventData is not read here, whereas Unity's Toggle switches only on the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				isOn = !isOn;
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		private float m_MinValue;

		[SerializeField]
		private float m_MaxValue = 1f;

		[SerializeField]
		private bool m_WholeNumbers;

		[SerializeField]
		protected float m_Value;

		[SerializeField]
		private SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public float minValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; Set(m_Value); }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; Set(m_Value); }
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set { m_WholeNumbers = value; Set(m_Value); }
		}

		// Clamped to min..max (rounded when wholeNumbers); a change raises onValueChanged.
		public virtual float value
		{
			get { return m_Value; }
			set { Set(value); }
		}

		private void Set(float input)
		{
			var clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers)
			{
				clamped = Mathf.Round(clamped);
			}

			if (m_Value == clamped)
			{
				return;
			}

			m_Value = clamped;
			m_OnValueChanged.Invoke(clamped);
		}
	}
}
