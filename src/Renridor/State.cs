/*
 * Two state bases: one tied to the plain StateMachine, and one whose Owner is filled in by
 * StateMachine<OWNER>.
 */
namespace Renridor {
	public abstract class State : BaseState<StateMachine, State> {
	}

	public abstract class State<OWNER> : BaseState<StateMachine<OWNER>, State<OWNER>> {
		OWNER _owner = default(OWNER);
		public OWNER Owner { 
			get { return _owner; } 
			set { _owner = value; }
		}
	}
}
