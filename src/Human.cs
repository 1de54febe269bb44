/*
 * Wandering entity run by a state machine. Start gives it ID 1 and a mover on its own transform,
 * sets the move state, and registers it with EntityManager. Update ticks the machine, and
 * HandleMessage hands telegrams to it. The public timer, flag, mover and land fields are the
 * working state the state classes read and change.
 */
using UnityEngine;

public class Human : Retro_BaseGameEntity {

    public tk2dSprite humanSprite;
    public tk2dSprite lightSprite;
    public Land land;
    public Retro_Entity_Move move;

    private Retro_BaseState<Human>  currentState;

    private Retro_StateMachine<Human> stateMachine;
    public float currentTime;
    public float actionTime;
    public bool isMove;

	void Start () {
        
        base.SetID(1);

        move = new Retro_Entity_Move(this.transform);

        stateMachine = new Retro_StateMachine<Human>(this);
        stateMachine.CurrenState = Human_State_Move.Instance;
        EntityManager.Instance.RegisterEntity(this);
    }

    public void ChangeState(Retro_BaseState<Human> _state)
    {
        stateMachine.ChangeState(_state);
    }

    public override bool HandleMessage(Retro_Telegram _telegram)
    {
        return stateMachine.HandleMessage(this, _telegram);
    }

	private void Update () 
    {
        stateMachine.Tick();
    }
}
