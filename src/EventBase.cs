/*
 * A typed list of handlers. Each handler is added once, and Publish passes the payload to them in
 * subscription order.
 */
using System;
using System.Collections.Generic;

public class EventBase<T> {
	readonly List<Action<T>> _handlers = new List<Action<T>>();

	public void Subscribe(Action<T> handler) {
		// Contains compares delegates by method and target, so subscribing the same method of the
		// same object twice adds it only once.
		if (!_handlers.Contains(handler)) {
			_handlers.Add(handler);
		}
	}

	public void Unsubscribe(Action<T> handler) {
		_handlers.Remove(handler);
	}

	public void Publish(T payload) {
		// Iterating a copy lets handlers subscribe or unsubscribe during Publish. The Contains
		// check skips a handler removed earlier in the same call.
		foreach (Action<T> handler in _handlers.ToArray()) {
			if (_handlers.Contains(handler)) {
				handler(payload);
			}
		}
	}
}
