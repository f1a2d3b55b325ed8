// Stand-in for EZ GUI (the control base of UIButton and UIStateToggleBtn): the input delegate and, on a tap,
// the configured method (methodToInvoke on scriptWithMethodToInvoke). Tap and Send are for the host (tests, examples).
using System;
using UnityEngine;

public class ControlBase : SpriteRoot {
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	[NonSerialized] EZInputDelegate _inputDelegate;

	public virtual bool controlIsEnabled { get; set; } = true;
	public void SetInputDelegate(EZInputDelegate del) { _inputDelegate = del; }

	/// <summary>A person's tap: press, release over the control, tap. False if the control is hidden, disabled or inactive.</summary>
	public bool Tap() {
		if (!controlIsEnabled || IsHidden() || !gameObject.activeInHierarchy) return false;
		Send(POINTER_INFO.INPUT_EVENT.PRESS);
		Send(POINTER_INFO.INPUT_EVENT.RELEASE);
		Send(POINTER_INFO.INPUT_EVENT.TAP);
		return true;
	}

	/// <summary>One pointer event to the input delegate; a TAP also runs the configured method.</summary>
	public void Send(POINTER_INFO.INPUT_EVENT evt) {
		if (evt == POINTER_INFO.INPUT_EVENT.TAP) Tapped();
		var ptr = new POINTER_INFO { evt = evt };
		_inputDelegate?.Invoke(ref ptr);
		if (evt == POINTER_INFO.INPUT_EVENT.TAP && scriptWithMethodToInvoke) Host.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
	protected virtual void Tapped() { }
}
