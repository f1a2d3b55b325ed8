// Stand-in for EZ GUI (POINTER_INFO and the input delegate): the pointer event a control hands to its input delegate.
public struct POINTER_INFO {
	public enum INPUT_EVENT { PRESS, RELEASE, RELEASE_OFF, TAP }
	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
