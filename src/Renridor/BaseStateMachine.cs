/*
 * Runs one state at a time as a coroutine. Change makes the next state and stops the current one;
 * Coroutine then lets the stopped state finish its End and runs the new one from its Begin, so a
 * subclass can fill the new state in ChangeState before any of its code runs.
 */
using System.Collections;

namespace Renridor {
	public abstract class BaseStateMachine <MACHINE, BASE_STATE_TYPE> : BaseState<MACHINE, BASE_STATE_TYPE>.Permission
		where MACHINE : BaseStateMachine<MACHINE, BASE_STATE_TYPE>
		where BASE_STATE_TYPE : BaseState<MACHINE, BASE_STATE_TYPE> {

		BASE_STATE_TYPE _currentState = null;

		public BASE_STATE_TYPE CurrentState { get { return _currentState; } }

		/// <summary>
		/// Starts with STATE and keeps running whichever state Change left current; ends when a state
		/// is stopped without a new one taking its place.
		/// </summary>
		public IEnumerator Coroutine<STATE>() where STATE : BASE_STATE_TYPE, new() {
			ChangeState<STATE>();

			BASE_STATE_TYPE runningState = null;
			while (_currentState != runningState) {
				runningState = _currentState;
				Ready(runningState);
				yield return Coroutine(runningState);
			}
		}

		public STATE Change<STATE>() where STATE : BASE_STATE_TYPE, new() {
			return ChangeState<STATE>();
		}

		/// <summary>
		/// Only makes the new state current; its Begin runs later from Coroutine, after the running
		/// state's End.
		/// </summary>
		protected virtual STATE ChangeState<STATE>() where STATE : BASE_STATE_TYPE, new() {
			if (_currentState != null) {
				_currentState.Stop();
			}

			STATE state = new STATE();
			SetOwnerStateMachine(state, (MACHINE)this);
			_currentState = state;
			return state;
		}
	}
}
