/*
 * An object driven by the TFSM state machine: TFSM reads and sets its current state and keeps the
 * one it leaves as the previous state.
 */
public interface ITFSMClient
{
	TFSMState CurrentState { get; set; }
	TFSMState PreviousState { get; set; }
}
