// Stand-in for Unity's engine: MonoBehaviour (the game's scripts) with its coroutines, and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal static List<MonoBehaviour> s_All = new List<MonoBehaviour>();	// creation order; destroyed ones are dropped each frame
		internal bool m_Started;

		// Runs to the first yield at once. Not on an inactive object (logged as Unity does).
		public Coroutine StartCoroutine( IEnumerator routine )
		{
			if( !m_GameObject.activeInHierarchy || m_GameObject.m_IsAsset || m_Destroyed )
			{
				Debug.LogError( "Coroutine couldn't be started because the game object '" + name + "' is inactive!" );
				return null;
			}
			return Coroutine.Start( this, routine );
		}

		// Stops this behaviour's coroutines started by that name, as Unity 4 does: not those started by StartCoroutine(coX()).
		// The game starts none by name, so it stops nothing.
		public void StopCoroutine( string methodName )
		{
		}

		public void StopAllCoroutines()
		{
			Coroutine.Stop( this );
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds( float seconds )
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
	}

	public sealed class Coroutine
	{
		internal static List<Coroutine> s_All = new List<Coroutine>();	// start order

		MonoBehaviour m_Owner;
		IEnumerator m_Routine;
		internal bool m_Done;
		// what it waits on
		int m_ResumeFrame;
		float m_ResumeTime;
		Coroutine m_Nested;
		AsyncOperation m_Operation;
		bool m_EndOfFrame;

		internal Coroutine()
		{
		}

		internal static Coroutine Start( MonoBehaviour owner, IEnumerator routine )
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			s_All.Add( co );
			co.Step();
			return co;
		}

		internal static void Stop( MonoBehaviour owner )
		{
			foreach( Coroutine co in s_All )
				if( ReferenceEquals( co.m_Owner, owner ) )
					co.m_Done = true;
		}

		// Resumes the coroutines whose wait is over: the end-of-frame ones or the others; those started meanwhile wait.
		internal static void RunPhase( bool endOfFrame )
		{
			int count = s_All.Count;
			for( int i = 0; i < count; i++ )
			{
				Coroutine co = s_All[i];
				if( !co.m_Done && co.m_EndOfFrame == endOfFrame && co.Ready() )
					co.Step();
			}
			s_All.RemoveAll( co => co.m_Done );
		}

		bool Ready()
		{
			if( m_Nested != null )
				return m_Nested.m_Done;
			if( m_EndOfFrame )
				return true;
			if( EngineHost.frameCount < m_ResumeFrame )
				return false;
			if( m_Operation != null )
				return m_Operation.m_IsDone;
			return Time.s_Time + 0.0001f >= m_ResumeTime;
		}

		void Step()
		{
			while( true )
			{
				bool more;
				try
				{
					more = m_Routine.MoveNext();
				}
				catch( Exception e )
				{
					EngineHost.LogException( e );
					more = false;
				}
				if( m_Done )
					return;	// stopped while it ran
				if( !more )
				{
					Finish();
					return;
				}
				object current = m_Routine.Current;
				m_Nested = current as Coroutine;
				m_Operation = current as AsyncOperation;
				m_EndOfFrame = current is WaitForEndOfFrame;
				m_ResumeTime = current is WaitForSeconds ? Time.s_Time + ( (WaitForSeconds)current ).m_Seconds : 0f;
				m_ResumeFrame = EngineHost.nextFrame;
				if( m_Nested == null || !m_Nested.m_Done )
					return;
			}
		}

		// Done: a coroutine waiting on this one goes on at once.
		void Finish()
		{
			m_Done = true;
			foreach( Coroutine co in s_All.ToArray() )
			{
				if( !co.m_Done && co.m_Nested == this )
				{
					co.m_Nested = null;
					co.Step();
				}
			}
		}
	}
}
