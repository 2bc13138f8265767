/*
 * Machines matching the two state bases; the owned version hands its owner to each state it
 * switches to.
 */
namespace Renridor {
	public class StateMachine : BaseStateMachine<StateMachine, State> {
	}

	public class StateMachine<OWNER> : BaseStateMachine<StateMachine<OWNER>, State<OWNER>> {
		OWNER _owner = default( OWNER );

		public StateMachine(OWNER instance) {
			_owner = instance;
		}

		protected OWNER Owner {
			get { return _owner;  }
		}

		/// <summary>
		/// Copies the owner onto CurrentState after the base switch so the new state can read
		/// Owner.
		/// </summary>
		protected override STATE ChangeState<STATE>() {
			STATE changed = base.ChangeState<STATE>();
			CurrentState.Owner = Owner;
			return changed;
		}
	}
}
