/*
 * A setter helper that assigns the backing field and invokes raise with the caller's property
 * name. It does so only when the default equality comparer finds the value changed, and it returns
 * whether a change happened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xpress.Util;

public static class NotifyPropertyChangedExtension
{
	public static bool MutateVerbose<TField>(this INotifyPropertyChanged b, ref TField field, TField newValue,
		Action<PropertyChangedEventArgs> raise, [CallerMemberName] string? propertyName = null)
	{
		if (EqualityComparer<TField>.Default.Equals(field, newValue))
		{
			return false;
		}

		field = newValue;
		raise?.Invoke(new PropertyChangedEventArgs(propertyName));

		return true;
	}
}
