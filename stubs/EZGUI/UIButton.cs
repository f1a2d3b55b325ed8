// Stand-in for EZ GUI (UIButton): a button with a control state; the DISABLED state does not react to taps.
public class UIButton : ControlBase {
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	CONTROL_STATE _state;

	public override bool controlIsEnabled {
		get { return _state != CONTROL_STATE.DISABLED; }
		set { _state = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; }
	}
	public void SetControlState(CONTROL_STATE s) { _state = s; }
	public void SetState(int s) { _state = (CONTROL_STATE) s; }
}
