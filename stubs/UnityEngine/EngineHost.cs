// Stand-in for Unity's engine: the host side that the player and tests drive (scenes, prefabs, resources, input, screen, the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		// Debug.Log/LogError, scene loads, OpenURL, screenshots and script exceptions go here.
		public static Action<string> log = Console.WriteLine;

		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static int s_FrameCount;
		static bool s_InFrame;
		static List<string> s_LoadedScenes = new List<string>();
		static List<string> s_OpenedUrls = new List<string>();

		public static int frameCount { get { return s_FrameCount; } }
		// A wait of one frame ends in the next frame when made during a frame, in the coming one when made between frames.
		internal static int nextFrame { get { return s_InFrame ? s_FrameCount + 1 : s_FrameCount; } }
		public static float time { get { return Time.s_Time; } }
		public static List<string> loadedScenes { get { return s_LoadedScenes; } }
		public static List<string> openedUrls { get { return s_OpenedUrls; } }

		// Destroys everything (the scene with OnDisable/OnDestroy, assets without messages) and clears scenes, resources, prefs, input and the recorded lists; time 0, screen 960x640,
		// Random seeded with 0. Keeps log.
		public static void Reset()
		{
			// The scene is unloaded first, as Unity does: OnDisable and OnDestroy run, so the scripts clear their static caches.
			foreach( GameObject go in GameObject.s_All.ToArray() )
				if( !go.m_Destroyed && !go.m_IsAsset && go.transform.parent == null )
					go.DestroyNow();
			foreach( GameObject go in GameObject.s_All )
			{
				foreach( Component c in go.m_Components )
					c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			foreach( WeakReference<Object> w in Object.s_Assets )
			{
				Object o;
				if( w.TryGetTarget( out o ) )
					o.m_Destroyed = true;
			}
			GameObject.s_All.Clear();
			GameObject.s_Scopes.Clear();
			MonoBehaviour.s_All.Clear();
			Coroutine.s_All.Clear();
			Object.s_Assets.Clear();
			Object.s_PendingDestroy.Clear();
			s_Scenes.Clear();
			s_Resources.Clear();
			s_PendingLoads.Clear();
			PlayerPrefs.s_Values.Clear();
			Input.s_MousePosition = Vector3.zero;
			Input.s_MouseButton = false;
			Input.s_MouseDownFrame = -1;
			Input.s_Touches = new Touch[0];
			Input.s_Acceleration = Vector3.zero;
			TouchScreenKeyboard.s_Current = null;
			s_LoadedScenes.Clear();
			s_OpenedUrls.Clear();
			Application.s_LoadedLevelName = "";
			s_FrameCount = 0;
			s_InFrame = false;
			Time.s_Time = 0f;
			Time.s_TimeScale = 1f;
			Random.Seed( 0 );
			SetScreen( 960, 640 );
		}

		public static void SetScreen( int width, int height )
		{
			Screen.s_Width = width;
			Screen.s_Height = height;
		}

		public static void RegisterScene( string name, Action build )
		{
			s_Scenes[name] = build;
		}

		public static bool HasScene( string name )
		{
			return s_Scenes.ContainsKey( name );
		}

		// Builds the registered scene now, as a finished LoadLevelAdditiveAsync; its new active objects then get Awake and OnEnable.
		public static void LoadScene( string name )
		{
			s_LoadedScenes.Add( name );
			Application.s_LoadedLevelName = name;
			Action build;
			if( !s_Scenes.TryGetValue( name, out build ) )
			{
				Log( "no scene " + name );
				return;
			}
			Log( "Loading scene " + name );
			GameObject.BeginScope();
			try
			{
				build();
			}
			finally
			{
				GameObject.EndScope( false );
			}
		}

		// Builds with messages off; the result is an asset (out of the scene) that Resources.Load answers for that path.
		public static GameObject BuildPrefab( string resourcePath, Func<GameObject> build )
		{
			GameObject prefab;
			GameObject.BeginScope();
			try
			{
				prefab = build();
			}
			finally
			{
				GameObject.EndScope( true );
			}
			if( resourcePath != null )
				RegisterResource( resourcePath, prefab );
			return prefab;
		}

		public static void RegisterResource( string path, Object asset )
		{
			s_Resources[path] = asset;
		}

		internal static Object LoadResource( string path )
		{
			Object asset;
			return s_Resources.TryGetValue( path, out asset ) ? asset : null;
		}

		internal static AsyncOperation QueueLoad( string name )
		{
			AsyncOperation operation = new AsyncOperation();
			s_PendingLoads.Add( new KeyValuePair<string, AsyncOperation>( name, operation ) );
			return operation;
		}

		// One frame: scene loads, Start, FixedUpdate, physics, Update, coroutines, visibility,
		// end-of-frame coroutines, pending Destroy; then time moves on by 1/60 s.
		public static void Frame()
		{
			s_InFrame = true;
			try
			{
				if( s_PendingLoads.Count > 0 )
				{
					KeyValuePair<string, AsyncOperation>[] loads = s_PendingLoads.ToArray();
					s_PendingLoads.Clear();
					foreach( KeyValuePair<string, AsyncOperation> load in loads )
					{
						LoadScene( load.Key );
						load.Value.m_IsDone = true;
					}
				}
				foreach( MonoBehaviour b in MonoBehaviour.s_All.ToArray() )
				{
					if( b.m_Running && !b.m_Started && !b.m_Destroyed )
					{
						b.m_Started = true;
						Send( b, "Start" );
					}
				}
				CallStarted( "FixedUpdate" );
				Physics.Step( FrameTime );
				CallStarted( "Update" );
				Coroutine.RunPhase( false );
				Renderer.UpdateVisibility();
				Coroutine.RunPhase( true );
				Object.DestroyPending();
				GameObject.s_All.RemoveAll( go => go.m_Destroyed );
				MonoBehaviour.s_All.RemoveAll( b => b.m_Destroyed );
			}
			finally
			{
				s_InFrame = false;
			}
			Time.s_Time += FrameTime * Time.s_TimeScale;
			s_FrameCount++;
		}

		public static void Frames( int count )
		{
			for( int i = 0; i < count; i++ )
				Frame();
		}

		static void CallStarted( string message )
		{
			foreach( MonoBehaviour b in MonoBehaviour.s_All.ToArray() )
				if( b.m_Running && b.m_Started && !b.m_Destroyed )
					Send( b, message );
		}

		// The button counts as going down in the next frame that runs.
		public static void SetMouse( Vector3 screenPosition, bool buttonDown )
		{
			if( buttonDown && !Input.s_MouseButton )
				Input.s_MouseDownFrame = s_FrameCount;
			Input.s_MousePosition = screenPosition;
			Input.s_MouseButton = buttonDown;
		}

		public static void SetTouches( params Vector2[] positions )
		{
			Touch[] touches = new Touch[positions == null ? 0 : positions.Length];
			for( int i = 0; i < touches.Length; i++ )
			{
				touches[i].m_FingerId = i;
				touches[i].m_Position = positions[i];
			}
			Input.s_Touches = touches;
		}

		public static void SetAcceleration( Vector3 acceleration )
		{
			Input.s_Acceleration = acceleration;
		}

		// Types TEXT after the text of the open on-screen keyboard; false when none is open.
		public static bool TypeOnKeyboard( string text )
		{
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.s_Current;
			if( keyboard == null || keyboard.m_Done )
				return false;
			keyboard.text += text;
			return true;
		}

		// Closes the open keyboard (its Done key): done turns true.
		public static void CloseKeyboard()
		{
			if( TouchScreenKeyboard.s_Current != null )
				TouchScreenKeyboard.s_Current.m_Done = true;
		}

		// Through the nearest camera on go or its ancestors, else the main camera; no camera: the world position.
		public static Vector3 ScreenPointOf( GameObject go )
		{
			Camera camera = null;
			for( Transform t = go.transform; !ReferenceEquals( t, null ) && camera == null; t = t.m_Parent )
				camera = t.GetComponent<Camera>();
			if( camera == null )
				camera = Camera.FindMain();
			return camera == null ? go.transform.position : camera.WorldToScreenPoint( go.transform.position );
		}

		public static void Seed( int seed )
		{
			Random.Seed( seed );
		}

		internal static void Log( string line )
		{
			if( log != null )
				log( line );
		}

		internal static void LogException( Exception e )
		{
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split( '\n' )[0].Trim();
			Log( "Exception: " + e.GetType().Name + ": " + e.Message + at );
		}

		#region Messages

		// A script's method of that name, private or public, found once per type: one without parameters and one with one.
		sealed class Message
		{
			internal MethodInfo none;
			internal MethodInfo one;
			internal Type oneType;
		}

		static Dictionary<Type, Dictionary<string, Message>> s_Messages = new Dictionary<Type, Dictionary<string, Message>>();

		static Message FindMessage( Type type, string name )
		{
			Dictionary<string, Message> byName;
			if( !s_Messages.TryGetValue( type, out byName ) )
				s_Messages[type] = byName = new Dictionary<string, Message>();
			Message message;
			if( byName.TryGetValue( name, out message ) )
				return message;
			message = new Message();
			for( Type t = type; t != null && t != typeof( Object ); t = t.BaseType )
			{
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( m.Name != name || m.IsGenericMethodDefinition )
						continue;
					ParameterInfo[] parameters = m.GetParameters();
					if( parameters.Length == 0 && message.none == null )
						message.none = m;
					else if( parameters.Length == 1 && message.one == null )
					{
						message.one = m;
						message.oneType = parameters[0].ParameterType;
					}
				}
			}
			byName[name] = message;
			return message;
		}

		internal static void Send( Component target, string name )
		{
			Send( target, name, null, false );
		}

		// Calls it (with the value when the method takes one that fits, else without); an IEnumerator result runs as a coroutine.
		// A script's exception is logged and the frame goes on.
		internal static void Send( Component target, string name, object value, bool hasValue )
		{
			Message message = FindMessage( target.GetType(), name );
			MethodInfo method = message.none;
			object[] args = null;
			if( hasValue && message.one != null && ( value == null ? !message.oneType.IsValueType : message.oneType.IsInstanceOfType( value ) ) )
			{
				method = message.one;
				args = new object[] { value };
			}
			if( method == null )
				return;
			object result;
			try
			{
				result = method.Invoke( target, args );
			}
			catch( TargetInvocationException e )
			{
				LogException( e.InnerException ?? e );
				return;
			}
			if( result is IEnumerator && target is MonoBehaviour )
				( (MonoBehaviour)target ).StartCoroutine( (IEnumerator)result );
		}

		#endregion
	}
}
