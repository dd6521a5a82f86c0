// Stand-in for Unity's engine: Application, Resources, PlayerPrefs (in memory), Time, Screen, Debug and Input (set by EngineHost).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string s_LoadedLevelName = "";

		/// <summary>
		/// Always true in this stub, while Unity reports false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		// The host builds the scene at the start of the next frame; the operation is done from then.
		public static AsyncOperation LoadLevelAdditiveAsync( string levelName )
		{
			return EngineHost.QueueLoad( levelName );
		}

		public static void OpenURL( string url )
		{
			EngineHost.openedUrls.Add( url );
			EngineHost.Log( "OpenURL: " + url );
		}

		public static void CaptureScreenshot( string filename )
		{
			// Only logs the name; unlike Unity, no image file is written.
			EngineHost.Log( "CaptureScreenshot: " + filename );
		}
	}

	public sealed class Resources
	{
		public static Object Load( string path )
		{
			return EngineHost.LoadResource( path );
		}

		public static Object Load( string path, Type systemTypeInstance )
		{
			Object found = EngineHost.LoadResource( path );
			return systemTypeInstance.IsInstanceOfType( found ) ? found : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation done = new AsyncOperation();
			done.m_IsDone = true;
			return done;
		}
	}

	public sealed class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process's lifetime; Unity saves them to disk.
		/// </summary>
		internal static Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt( string key, int value )
		{
			s_Values[key] = value;
		}

		public static int GetInt( string key, int defaultValue )
		{
			object value;
			return s_Values.TryGetValue( key, out value ) && value is int ? (int)value : defaultValue;
		}

		public static void SetFloat( string key, float value )
		{
			s_Values[key] = value;
		}

		public static float GetFloat( string key, float defaultValue )
		{
			object value;
			return s_Values.TryGetValue( key, out value ) && value is float ? (float)value : defaultValue;
		}
	}

	public sealed class Time
	{
		internal static float s_Time;
		internal static float s_TimeScale = 1f;

		public static float deltaTime { get { return EngineHost.FrameTime * s_TimeScale; } }
	}

	public sealed class Screen
	{
		internal static int s_Width = 960;
		internal static int s_Height = 640;

		public static int height { get { return s_Height; } }
	}

	public sealed class Debug
	{
		public static void Log( object message )
		{
			EngineHost.Log( message == null ? "Null" : message.ToString() );
		}

		public static void LogError( object message )
		{
			EngineHost.Log( "Error: " + ( message == null ? "Null" : message.ToString() ) );
		}
	}

	public sealed class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_MouseButton;
		internal static int s_MouseDownFrame = -1;
		internal static Touch[] s_Touches = new Touch[0];
		internal static Vector3 s_Acceleration;

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Vector3 acceleration { get { return s_Acceleration; } }

		public static bool GetMouseButton( int button )
		{
			// Buttons other than 0 always read as up here, whereas Unity also reports the right
			// and middle buttons.
			return button == 0 && s_MouseButton;
		}

		// Only on the frame the button went down.
		public static bool GetMouseButtonDown( int button )
		{
			return button == 0 && s_MouseButton && s_MouseDownFrame == EngineHost.frameCount;
		}
	}

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
	}
}
