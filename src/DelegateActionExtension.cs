/// <summary>
/// Delegate action extension.
/// </summary>
using System;

/// <summary>
/// Extension methods that call an Action only when it is non-null, so invoking a null delegate does
/// nothing instead of throwing.
/// </summary>
public static class DelegateActionExtension
{
	/// <summary>
	/// Safely invokes the delegate.
	/// </summary>
	public static void SafeInvoke (this Action action, bool clearOnInvoke = false)
	{
		// The null check and the call both use this local copy, so they act on the same delegate
		// reference.
		var tmpAction = action;
		if (clearOnInvoke) {
			action = null;
		}
		if (tmpAction != null) {
			tmpAction ();
		}
	}

	/// <summary>
	/// Same null handling as above, passing one argument.
	/// </summary>
	public static void SafeInvoke<T> (this Action<T> action, T value, bool clearOnInvoke = false)
	{
		var tmpAction = action;
		if (clearOnInvoke) {
			action = null;
		}
		if (tmpAction != null) {
			tmpAction (value);
		}
	}

	/// <summary>
	/// Same null handling, passing two arguments in order.
	/// </summary>
	public static void SafeInvoke<T,U> (this Action<T,U> action,  T obj1, U obj2, bool clearOnInvoke = false)
	{
		var tmpAction = action;
		if (clearOnInvoke) {
			action = null;
		}
		if (tmpAction != null) {
			tmpAction (obj1, obj2);
		}
	}
}
