// Stand-in for EZ GUI (UIStateToggleBtn): a button that shows one of stateCount states and moves to the next on a tap.
public class UIStateToggleBtn : ControlBase {
	public int stateCount = 2;
	int _state;

	public int StateNum { get { return _state; } }
	public void SetState(int s) { _state = s; }
	public void SetToggleState(int s) { _state = s; }
	protected override void Tapped() { _state = (_state + 1) % stateCount; }
}
