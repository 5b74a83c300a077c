// Stand-in for UnityEngine.UI's InputField: holds its text and validation; onEndEdit is raised by whoever ends the edit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public enum CharacterValidation
		{
			None = 0,
			Integer = 1,
			Decimal = 2
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		protected string m_Text = string.Empty;

		[SerializeField]
		private CharacterValidation m_CharacterValidation = CharacterValidation.None;

		[SerializeField]
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public string text
		{
			get { return m_Text; }
			// Stored as given; Unity's InputField also filters assigned text through
			// characterValidation.
			set { m_Text = value ?? string.Empty; }
		}

		public CharacterValidation characterValidation
		{
			get { return m_CharacterValidation; }
			set { m_CharacterValidation = value; }
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}
	}
}
