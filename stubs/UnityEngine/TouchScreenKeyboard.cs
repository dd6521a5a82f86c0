// Stand-in for Unity's engine: TouchScreenKeyboard, an on-screen keyboard that holds the text being typed (none is shown).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0
	}

	public class TouchScreenKeyboard
	{
		// the keyboard last opened; the host may type into it and close it
		internal static TouchScreenKeyboard s_Current;

		string m_Text;
		internal bool m_Done;

		TouchScreenKeyboard( string text )
		{
			m_Text = text ?? "";
		}

		public string text { get { return m_Text; } set { m_Text = value; } }
		public bool done { get { return m_Done; } }

		// the part of the screen the keyboard covers: nothing
		public static Rect area { get { return new Rect( 0f, 0f, 0f, 0f ); } }

		public static TouchScreenKeyboard Open( string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert )
		{
			s_Current = new TouchScreenKeyboard( text );
			return s_Current;
		}
	}
}
