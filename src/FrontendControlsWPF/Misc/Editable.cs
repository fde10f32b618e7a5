/*
 * Holds an edited value next to the value it started with, and raises change notifications and a
 * Changed event whenever Current actually changes, so bindings can show its text and whether it
 * differs from the start; Rollback puts the starting value back.
 */
using System;
using Frontend.Infrastructure.Notification;
namespace Frontend.Controls.WPF.Misc;

public sealed class Editable<T> : ObservableObject
{
	private T current;

	public string? Data
	{
		get
		{
			T? obj = Current;
			string? text = ((obj != null) ? obj.ToString() : null);
			// An empty ToString result is turned into null, so Data is either null or non-empty
			// text.
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			return text;
		}
	}

	/// <summary>
	/// Previous is set only in the constructor, so IsDirty and Rollback always compare against the
	/// starting value.
	/// </summary>
	public T Previous { get; private set; }

	public T Current
	{
		get
		{
			return current;
		}
		set
		{
			// Assigning an equal value raises nothing.
			if (!object.Equals(current, value))
			{
				current = value;
				Notify("Current");
				Notify("Data");
				Notify("IsDirty");
				this.Changed?.Invoke();
			}
		}
	}

	public bool IsDirty
	{
		get
		{
			T previous = Previous;
			if (previous == null)
			{
				return Current != null;
			}
			return !previous.Equals(Current);
		}
	}

	public event Action? Changed;

	public Editable(T originalValue)
	{
		Previous = originalValue;
		Current = originalValue;
	}

	public void Rollback()
	{
		Current = Previous;
	}
}
