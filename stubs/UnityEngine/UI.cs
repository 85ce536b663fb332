// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text with a plain fixed-width layout, LayoutElement, ScrollRect.
using System;
using System.Linq;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth = -1f;
		public float preferredWidth = -1f;
	}

	public class ScrollRect : MonoBehaviour
	{
	}

	/// <summary>
	/// Each character is 10 wide and each line 20 high. A Text whose rect is zero-sized when it first lays
	/// out sizes itself to its string (one line, or wrapped at its LayoutElement's preferredWidth); a
	/// sized Text keeps its rect and reports how many characters fit in it. Layout runs when text is set
	/// and on Canvas.ForceUpdateCanvases.
	/// </summary>
	public class Text : Graphic
	{
		public const float CharWidth = 10f, LineHeight = 20f;

		[SerializeField]
		private string m_Text = "";
		private bool laidOut, fitsContent;
		private readonly TextGenerator generator = new TextGenerator();

		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? "";
				Layout();
			}
		}

		public TextGenerator cachedTextGenerator => generator;

		public float preferredWidth => m_Text.Split('\n').Max(line => line.Length) * CharWidth;

		internal void Layout()
		{
			var rect = (RectTransform)transform;
			if (!laidOut)
			{
				laidOut = true;
				fitsContent = rect.sizeDelta == Vector2.zero;
			}
			if (fitsContent)
			{
				var element = GetComponent<LayoutElement>();
				float wrap = element != null && element.preferredWidth > 0 ? element.preferredWidth : 0f;
				float width = wrap > 0 ? wrap : preferredWidth;
				if (element != null)
					width = Math.Max(width, element.minWidth);
				int perLine = wrap > 0 ? Math.Max(1, (int)(wrap / CharWidth)) : int.MaxValue;
				rect.sizeDelta = new Vector2(width, Count(perLine, int.MaxValue, out _) * LineHeight);
				generator.characterCountVisible = m_Text.Length;
			}
			else
			{
				int perLine = (int)(rect.sizeDelta.x / CharWidth), lines = (int)(rect.sizeDelta.y / LineHeight);
				Count(perLine, lines, out int visible);
				generator.characterCountVisible = visible;
			}
		}

		/// <summary>
		/// Lines of perLine characters, broken at the last space that fits (where the line ends when a word is
		/// longer); the space or newline at a break is not drawn. visible counts up to the end of line maxLines.
		/// </summary>
		private int Count(int perLine, int maxLines, out int visible)
		{
			visible = 0;
			if (perLine <= 0 || maxLines <= 0)
				return 0;
			int line = 1, start = 0, space = -1;
			for (int i = 0; i < m_Text.Length; i++)
			{
				char c = m_Text[i];
				bool blank = c == '\n' || c == ' ';
				if (c != '\n' && i - start < perLine)
				{
					if (blank)
						space = i;
					continue;
				}
				int end = blank || space <= start ? i : space;
				if (line == maxLines)
				{
					visible = end;
					return line;
				}
				line++;
				start = end == i && !blank ? i : end + 1;
			}
			visible = m_Text.Length;
			return line;
		}
	}
}
