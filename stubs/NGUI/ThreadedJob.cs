// Stand-in for ThreadedJob (the Unity Answers helper), in the form Job.cs uses: ThreadFunction and OnFinished get the job.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

public abstract class ThreadedJob
{
	readonly object m_Handle = new object();
	bool m_IsDone;
	bool m_Finished;
	bool m_Aborted;
	Exception m_Error;
	Thread m_Thread;

	public bool IsDone
	{
		get
		{
			lock (m_Handle)
			{
				return m_IsDone;
			}
		}
		set
		{
			lock (m_Handle)
			{
				m_IsDone = value;
			}
		}
	}

	// Runs ThreadFunction on a thread of its own.
	public virtual void Start()
	{
		lock (m_Handle)
		{
			m_IsDone = false;
			m_Finished = false;
			m_Aborted = false;
			m_Error = null;
		}
		m_Thread = new Thread(Run);
		m_Thread.IsBackground = true;
		m_Thread.Start();
	}

	// .NET cannot kill a thread: the job is let go, it is never done and OnFinished never runs.
	public virtual void Abort()
	{
		lock (m_Handle)
		{
			m_Aborted = true;
			m_IsDone = false;
		}
		if (m_Thread != null)
		{
			m_Thread.Interrupt();
		}
	}

	// The work, run on the job's thread.
	protected abstract void ThreadFunction(ThreadedJob job);

	// Run back on the main thread by Update once the work is done.
	protected abstract void OnFinished(ThreadedJob job);

	// Called from the main thread (a script's Update or coroutine): once the thread is done, runs OnFinished there, once,
	// and returns true. An exception thrown on the thread is thrown again here, so that the engine reports it.
	public virtual bool Update()
	{
		Exception error;
		lock (m_Handle)
		{
			if (!m_IsDone)
			{
				return false;
			}
			if (m_Finished)
			{
				return true;
			}
			m_Finished = true;
			error = m_Error;
			m_Error = null;
		}
		if (error != null)
		{
			ExceptionDispatchInfo.Capture(error).Throw();
		}
		OnFinished(this);
		return true;
	}

	void Run()
	{
		Exception error = null;
		try
		{
			ThreadFunction(this);
		}
		catch (Exception e)
		{
			error = e;
		}
		// An aborted job's result (or the interruption Abort caused) is dropped.
		lock (m_Handle)
		{
			if (!m_Aborted)
			{
				m_Error = error;
				m_IsDone = true;
			}
		}
	}
}
