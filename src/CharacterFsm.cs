/*
 * Drives one combat unit through a coroutine state machine that starts in IdleState and polls the
 * unit's fields every frame. Idle walks forward until the SearchTarget component reports a closest
 * target, MoveState turns and closes the horizontal gap, and AttackState holds while that target
 * stays within attackRangeX. Every active state also checks the isStunned, isPushed, zero-hp and
 * isBattleEnd flags, which other code sets, and jumps to the matching state. The Stun and Push
 * coroutines raise a flag only for their duration, so the states only react to flags and never
 * time anything themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Renridor;

public class CharacterFsm : MonoBehaviour
{
    /// <summary>
    /// Built in Start with this component as Owner; each nested state reaches the unit's fields
    /// through Owner and switches state with Invoke.
    /// </summary>
    StateMachine<CharacterFsm> _stateMachine;
    public Animator anim;

    //타겟을 찾게 되면 true를 반환하기 때문에 타겟을 찾지 못하면 무한 Idle state 전환을 막기 위해 존재
    public bool firstSearchTarget;

    /// <summary>
    /// True means facing +x, which SetCharacterDirection shows as a positive localScale.x and Move
    /// turns into positive input.
    /// </summary>
    bool isLookAtRight;
    public float moveSpeed = 0.2f;
    Stat stat;
    SkillController skillController;
    BoxCollider2D myCollider;

    /// <summary>
    /// Horizontal distance to the target at or below which the unit stops moving and attacks; only
    /// x is compared, so height differences never matter.
    /// </summary>
    float attackRangeX;

    public bool isBattleEnd;
    public bool isStunned;
    public bool isPushed;

    CharacterMove characterMove;
    Range rangeForSearchTarget;
    Collider2D target;

    GameObject stunFx;

    private void Start()
    {
        myCollider = GetComponent<BoxCollider2D>();
        stat = GetComponent<Stat>();
        skillController = GetComponent<SkillController>();
        characterMove = GetComponent<CharacterMove>();
        rangeForSearchTarget = GetComponent<SearchTarget>();


        // Needs a Stat on this object whose id is a key in dicCharacters.
        attackRangeX = LoadCharacterData.instance.dicCharacters[stat.id].attackRange;

        // Created after the components above are cached, because the states use them from their
        // first Update.
        _stateMachine = new StateMachine<CharacterFsm>(this);
        StartCoroutine(_stateMachine.Coroutine<IdleState>());

        isBattleEnd = false;
        isStunned = false;

        // The starting facing comes from the sign of the scale set in the scene or prefab.
        if (transform.localScale.x > 0)
        {
            isLookAtRight = true;
        }
        else
        {
            isLookAtRight = false;
        }
    }

    /// <summary>
    /// Once the first target is found, target follows closestTarget on every call, so a lost or
    /// destroyed target turns back into null and sends Move or Attack back to Idle.
    /// </summary>
    void RegisterTarget()
    {
        if (!firstSearchTarget)
        {
            if(rangeForSearchTarget.closestTarget != null)
            {
                firstSearchTarget = true;
                target = rangeForSearchTarget.closestTarget;
            }
        }
        else
        {
            target = rangeForSearchTarget.closestTarget;
        }
    }

    void SetCharacterDirection()
    {
        // With no target the last facing is kept; the target's x must be strictly greater to face
        // right, so equal positions give left.
        if (target != null)
        {
            if (transform.position.x < target.transform.position.x)
            {
                isLookAtRight = true;
            }
            else
            {
                isLookAtRight = false;
            }
        }
        if (isLookAtRight)
        {
            // Mathf.Abs keeps the scale's size and sets only its sign, so flipping twice never
            // shrinks or inverts the unit.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-(Mathf.Abs(transform.localScale.x)), transform.localScale.y, transform.localScale.z);

        }
    }

    /// <summary>
    /// Sends ±moveSpeed as horizontal input to CharacterMove; IdleState calls this without turning,
    /// so a unit with no target walks in its current facing.
    /// </summary>
    void Move()
    {
        if (isLookAtRight)
        {
            characterMove.SetDirectionalInput(new Vector2(moveSpeed, 0));
        }
        else
        {
            characterMove.SetDirectionalInput(new Vector2(-moveSpeed, 0));
        }
    }

    /// <summary>
    /// Meant to be run with StartCoroutine by other code; the flag stays true for time seconds and
    /// the FSM moves into StunState and back on its own.
    /// </summary>
    public IEnumerator Stun(float time)
    {
        isStunned = true;
        yield return new WaitForSeconds(time);
        isStunned = false;
    }

    public IEnumerator Push(float time)
    {
        isPushed = true;
        yield return new WaitForSeconds(time);
        isPushed = false;
    }

    void Die()
    {
        StartCoroutine(DieDirection());
    }

    IEnumerator DieDirection()
    {
        anim.SetTrigger("death");
        // With the collider off, the unit no longer takes part in 2D physics while its death
        // animation plays.
        myCollider.enabled = false;


        float animLength = anim.GetCurrentAnimatorClipInfo(0)[0].clip.length / anim.speed;
        yield return new WaitForSeconds(animLength);

        // The GameObject is destroyed after the wait, which also stops this state machine's
        // coroutine.
        Destroy(this.gameObject);
    }

    #region State
    class IdleState : State<CharacterFsm>
    {
        protected override void Begin()
        {
            Owner.anim.SetTrigger("run");
        }

        protected override void Update()
        {
            Owner.RegisterTarget();
            Owner.Move();

            // Idle leaves as soon as a target exists; MoveState then decides whether to walk or
            // attack.
            if (Owner.target != null)
            {
                Invoke<MoveState>();
            }

            if (Owner.isStunned)
            {
                Invoke<StunState>();
            }

            if(Owner.isPushed)
            {
                Invoke<PushState>();
            }

            if (Owner.stat.currentHp <= 0)
            {
                Invoke<DieState>();
            }

            if (Owner.isBattleEnd)
            {
                Invoke<BattleEndState>();
            }
        }

        protected override void End()
        {
            Owner.characterMove.SetDirectionalInput(new Vector2(0, 0));
        }
    }

    class MoveState : State<CharacterFsm>
    {
        protected override void Begin()
        {
            Owner.anim.SetTrigger("run");
        }

        protected override void Update()
        {
            Owner.SetCharacterDirection();
            Owner.RegisterTarget();

            if (Owner.target != null)
            {
                // Example: attackRangeX 1.5, unit at x 0, target at 2 gives a gap of 2 and the
                // unit keeps walking; at x 0.6 the gap is 1.4 and it attacks.
                if (Mathf.Abs(Owner.transform.position.x - Owner.target.transform.position.x) > Owner.attackRangeX)
                {
                    Owner.Move();
                }
                else
                {
                    Invoke<AttackState>();
                }
            }
            else
            {
                Invoke<IdleState>();
            }
            if (Owner.isStunned)
            {
                Invoke<StunState>();
            }

            if (Owner.isPushed)
            {
                Invoke<PushState>();
            }

            if (Owner.stat.currentHp <= 0)
            {
                Invoke<DieState>();
            }

            if (Owner.isBattleEnd)
            {
                Invoke<BattleEndState>();
            }
        }

        protected override void End()
        {
            // Clears the input set by Move, so any state entered next starts with the unit
            // stopped.
            Owner.characterMove.SetDirectionalInput(new Vector2(0, 0));
        }
    }

    class AttackState : State<CharacterFsm>
    {
        protected override void Begin()
        {
            // The attack itself is left to SkillController; this state only raises isAttackState
            // while it is active and clears it in End.
            Owner.skillController.isAttackState = true;
        }

        protected override void Update()
        {
            Owner.RegisterTarget();

            if (Owner.target == null)
            {
                Invoke<IdleState>();
            }
            else if (Mathf.Abs(Owner.transform.position.x - Owner.target.transform.position.x) > Owner.attackRangeX)
            {
                Invoke<IdleState>();
            }

            if (Owner.isStunned)
            {
                Invoke<StunState>();
            }

            if (Owner.isPushed)
            {
                Invoke<PushState>();
            }

            if (Owner.stat.currentHp <= 0)
            {
                Invoke<DieState>();
            }

            if (Owner.isBattleEnd)
            {
                Invoke<BattleEndState>();
            }
        }

        protected override void End()
        {
            Owner.skillController.isAttackState = false;
        }
    }

    class StunState : State<CharacterFsm>
    {
        protected override void Begin()
        {
            Owner.anim.SetTrigger("idle_1");
            // The effect object is kept so End can destroy it on every exit from the stun,
            // including death and battle end.
            Owner.stunFx = LoadFxData.instance.ShowDurationFx("stun", Owner.gameObject);
        }

        protected override void Update()
        {
            // Unlike the other states, this one never picks a target; it waits for the flag to
            // clear and then restarts from Idle.
            if (!Owner.isStunned)
            {
                Invoke<IdleState>();
            }

            if (Owner.isPushed)
            {
                Invoke<PushState>();
            }

            if (Owner.stat.currentHp <= 0)
            {
                Invoke<DieState>();
            }

            if (Owner.isBattleEnd)
            {
                Invoke<BattleEndState>();
            }
        }

        protected override void End()
        {
            Destroy(Owner.stunFx);
        }
    }

    class PushState : State<CharacterFsm>
    {
        protected override void Begin()
        {

            Owner.anim.SetTrigger("idle_1");
        }

        protected override void Update()
        {

            // The unit only plays idle here and is not moved by this state.
            if (!Owner.isPushed)
            {
                Invoke<IdleState>();
            }

            if (Owner.isStunned)
            {
                Invoke<StunState>();
            }

            if (Owner.stat.currentHp <= 0)
            {
                Invoke<DieState>();
            }

            if (Owner.isBattleEnd)
            {
                Invoke<BattleEndState>();
            }
        }

        protected override void End()
        {

        }

    }

    class DieState : State<CharacterFsm>
    {
        protected override void Begin()
        {
            // This state has no exits, so the unit stays in it until DieDirection destroys the
            // object.
            Owner.Die();
        }

        protected override void Update()
        {
        }

        protected override void End()
        {
        }
    }

    class BattleEndState : State<CharacterFsm>
    {
        protected override void Begin()
        {
            // There is no exit from BattleEndState, so the unit stays idle for the rest of the
            // battle.
            Owner.anim.SetTrigger("idle_1");
        }

        protected override void Update()
        {
        }

        protected override void End()
        {
        }
    }
    #endregion
}
