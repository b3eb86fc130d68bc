using System;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Log, status, progress and abort state of a running operation. This base keeps them in memory;
	/// a dialog derives from it to show them.
	/// </summary>
	public class ExecContext
	{
		private readonly object mLock = new object();
		private volatile bool mAborted;

		/// <summary>Every logged line, errors prefixed with "Error: ".</summary>
		public StringList Messages { get; } = new StringList();

		public string Status { get; private set; } = "";
		public int Progress2 { get; private set; }
		public Exception LastException { get; set; }

		public bool IsAborted
		{
			get { return mAborted; }
		}

		/// <summary>Asks the operation to stop at its next ThrowOnAborted.</summary>
		public virtual void Abort()
		{
			mAborted = true;
		}

		public void ThrowOnAborted()
		{
			if (mAborted)
			{
				throw new OperationCanceledException("Aborted.");
			}
		}

		public virtual void LogStandard(string text)
		{
			Write(text);
		}

		public void LogStandard(string format, params object[] args)
		{
			LogStandard(string.Format(format, args));
		}

		public virtual void LogException(string text)
		{
			Write("Error: " + text);
		}

		public virtual void SetStatus(string text)
		{
			Status = text;
		}

		public virtual void SetProgress2(int value, int maximum)
		{
			lock (mLock)
			{
				Progress2 = value;
			}
		}

		public virtual void IncProgress2(int step)
		{
			lock (mLock)
			{
				Progress2 += step;
			}
		}

		private void Write(string line)
		{
			lock (mLock)
			{
				Messages.Add(line);
			}
		}
	}
}
