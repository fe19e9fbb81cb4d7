/*
 * Stand-in for Unity's UI components (not Unity's code): the state that the scripts write and
 * read back. A button's OnClick is the host's SendMessage.
 */
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Slider : MonoBehaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		float current;
		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}
}
