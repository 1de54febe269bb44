/*
 * Singleton dancing state for Human. It alternates bursts of random movement with pauses, does not
 * check the land boundary, and switches to the move state on a MOVE telegram. It keeps no data of
 * its own, since the timer, move flag and mover live on each Human, so one instance serves every
 * human.
 */
using UnityEngine;

public class Human_State_Dance : Retro_BaseState<Human>
{
    private static Human_State_Dance instance;

    public static Human_State_Dance Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Human_State_Dance();
            }
            return instance;
        }
    }

    public override void Enter(Human _entity)
    {
        base.Enter(_entity);

        UpdateRandomValue(_entity);
        _entity.isMove = true;
    }

    public override void Execute(Human _entity)
    {
        base.Execute(_entity);

        _entity.currentTime += Time.deltaTime;
        // When the timer reaches actionTime, the move flag flips and the timer restarts. Moving
        // phases get a fresh random speed and direction and last 1 to 1.5 seconds, and pauses last
        // 0.5 to 4 seconds. For example, actionTime 1.2 means a step is taken every frame for
        // about 1.2 seconds.
        if (_entity.currentTime >= _entity.actionTime)
        {
            _entity.isMove = !_entity.isMove;
            if (_entity.isMove)
            {
                UpdateRandomValue(_entity);
                _entity.actionTime = Random.Range(1, 1.5f);
            }
            else
            {
                _entity.actionTime = Random.Range(0.5f, 4.0f);
            }
            _entity.currentTime = 0;
        }
        if (_entity.isMove)
        {
            _entity.move.CalcDeltaPosition();
            _entity.move.ApplyDeltaPosition();
        }
    }

    public override void Exit(Human _entity)
    {
        base.Exit(_entity);
    }

    public override bool OnMessage(Human _entity, Retro_Telegram _telegram)
    {
        if (_telegram.msg == Telegram_Human.TELEGRAM_TYPE.MOVE)
        {
            _entity.ChangeState(Human_State_Move.Instance);
            return true;
        }
        return base.OnMessage(_entity, _telegram);
    }

    private void UpdateRandomValue(Human _entity)
    {
        _entity.move.Speed = Random.Range(1.0f, 2.0f);
        _entity.move.SetDirection(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f);
    }
}
