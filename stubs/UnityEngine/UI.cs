// Stand-in for Unity's UI (UnityEngine.UI): Image, Text, InputField, Button (onClick), Toggle
// (isOn fires onValueChanged), ScrollRect; they hold what the scripts set, nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField]
		Color _color = Color.white;

		public Color color { get { return _color; } set { _color = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField]
		Sprite _sprite;
		[SerializeField]
		float _fillAmount = 1f;

		public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		[SerializeField]
		string _text = "";

		public string text { get { return _text; } set { _text = value; } }
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField]
		bool _interactable = true;

		public bool interactable { get { return _interactable; } set { _interactable = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField]
		bool _isOn;

		/// <summary>
		/// A change calls the onValueChanged listeners with the new value.
		/// </summary>
		public bool isOn
		{
			get { return _isOn; }
			// This stub has no ToggleGroup: turning a toggle on leaves the others as they are,
			// whereas Unity's Toggle in a group turns the rest of that group off.
			set
			{
				if (_isOn == value)
					return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		[SerializeField]
		string _text = "";

		public string text { get { return _text; } set { _text = value ?? ""; } }
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField]
		RectTransform _content;
		[SerializeField]
		float _verticalNormalizedPosition = 1f;

		public RectTransform content { get { return _content; } set { _content = value; } }
		public float verticalNormalizedPosition { get { return _verticalNormalizedPosition; } set { _verticalNormalizedPosition = Mathf.Clamp01(value); } }
	}
}
