/*
 * Keeps one lazily created instance per event type, so every GetEvent call with the same type
 * returns the same object.
 */
using System;
using System.Collections.Generic;

public static class EventAggregator {
	static readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

	public static TEvent GetEvent<TEvent>() where TEvent : new() {
		if (!_events.TryGetValue(typeof(TEvent), out object ev)) {
			ev = new TEvent();
			_events[typeof(TEvent)] = ev;
		}
		return (TEvent) ev;
	}
}
