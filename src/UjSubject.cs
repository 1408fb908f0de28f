/*
 * Observers are registered with Attach, which ignores a handler that is already present, and
 * removed with Detach. Notify calls each one in the order it was attached.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands a reply's notifications on to every attached observer.
/// </summary>
public class UjSubject
{
	public delegate void ObserverHandler(UjSubject subject, eSubjectKind notifyKind, ArrayList args);

	private List<ObserverHandler> _observers = new List<ObserverHandler>();

	public void Attach(ObserverHandler observer)
	{
		if (!_observers.Contains(observer))
			_observers.Add(observer);
	}

	public void Detach(ObserverHandler observer)
	{
		_observers.Remove(observer);
	}

	public void Notify(eSubjectKind notifyKind, ArrayList args)
	{
		// Loops over a copy of the list, so an observer can attach or detach during a notification
		// without breaking the loop.
		foreach (ObserverHandler observer in _observers.ToArray())
			observer(this, notifyKind, args);
	}
}
