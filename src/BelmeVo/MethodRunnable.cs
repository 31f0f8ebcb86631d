using System;
using Java.Lang;
using Android.Runtime;

namespace BelmeVo
{
	/// <summary>
	/// Wraps a managed delegate as a Java Runnable. Run does nothing when the delegate is null.
	/// </summary>
	public class MethodRunnable : Java.Lang.IRunnable, Android.Runtime.IJavaObject, System.IDisposable
	{
		public delegate void MethodPtrDelegate();
		MethodPtrDelegate _methodToRun;

		public void Dispose()
		{
		}

		private int _handleValue = -1;

		public MethodRunnable(MethodPtrDelegate methodToRun)
			: base()
		{
			_methodToRun = methodToRun;
		}

		public MethodRunnable(MethodPtrDelegate methodToRun, int handleValueIn)
			: base()
		{
			_methodToRun = methodToRun;
			_handleValue = handleValueIn;
		}
		public void Run()
		{
			if (_methodToRun != null)
			{
				_methodToRun.Invoke();
			}
		}

		public IntPtr Handle
		{
			get
			{
				// Zero or negative values fall back to 1000, so only a positive value given to the
				// constructor is returned.
				if (_handleValue > 0)
				{
					return new IntPtr(_handleValue);
				}
				else
				{
					return new IntPtr(1000);
				}
			}//This needs to be set (it used to be optional), but we don't really need it so just set it to some random number
		}
	}
}
