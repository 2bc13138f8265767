/*
 * Base for states run as coroutines. Once Ready sets the active flag, Coroutine calls Begin, waits
 * for Enter, then calls Update once per frame until Stop clears the flag, and finally calls End.
 * The generic constraints let Invoke return the concrete state from the owner's Change.
 */
using System.Collections;

namespace Renridor {
	public abstract class BaseState <MACHINE, BASE_STATE_TYPE> 
		where MACHINE : BaseStateMachine<MACHINE, BASE_STATE_TYPE>
		where BASE_STATE_TYPE : BaseState<MACHINE, BASE_STATE_TYPE> {

		bool _bActive = false;
		MACHINE _ownerStateMachine = null;

		public bool isActive { get { return _bActive; } }		
		public MACHINE OwnerStateMachine { get { return _ownerStateMachine; } }

		public void Stop() {
			_bActive = false;
		}

		protected virtual void Begin() {
		}

		protected virtual IEnumerator Enter() {
			yield break;
		}

		protected virtual void Update() {
		}
		
		protected virtual void End() {
		}

		protected STATE Invoke<STATE>() where STATE : BASE_STATE_TYPE, new() {
			return OwnerStateMachine.Change<STATE>();
		}


		void SetOwnerStateMachine(MACHINE machine) {
			_ownerStateMachine = machine;
		}

		void Ready() {
			_bActive = true;
		}

		IEnumerator Coroutine() {
			Begin();
			yield return Enter();

			while (_bActive) {
				yield return null;
				Update();
			}

			End();
		}


		/// <summary>
		/// Exposes the private setup steps only to subclasses, through protected statics. Ready
		/// must be called before Coroutine, or the loop exits immediately and End follows Enter.
		/// </summary>
		public class Permission
		{
			protected static void SetOwnerStateMachine(BASE_STATE_TYPE state, MACHINE machine) {
				state.SetOwnerStateMachine(machine);
			}

			protected static void Ready(BASE_STATE_TYPE state) {
				state.Ready();
			}

			protected static IEnumerator Coroutine(BASE_STATE_TYPE state) {
				return state.Coroutine();
			}
		}
	}
}
