/*
 * Singleton default state for Human. Like the dance state it alternates random moves and pauses,
 * but it keeps the human inside its Land polygon and switches to the dance state on a DANCE
 * telegram. All working data lives on the Human.
 */
using UnityEngine;

public class Human_State_Move : Retro_BaseState<Human>
{
    private static Human_State_Move instance;

    public static Human_State_Move Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Human_State_Move();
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
            // The step is tested before it is applied. A step that would leave the land is dropped
            // and a new random heading is drawn instead, so the human stays put for that frame.
            if (_entity.land.IsContain(_entity.move.Position + _entity.move.DeltaPosition))
            {
                // Speed only goes above 2 after the recovery push below sets it to 10, so the
                // first step back inside the land restores a normal random speed of 1 to 2.
                if (_entity.move.Speed > 2.0f)
                {
                    UpdateRandomValue(_entity);
                }
                _entity.move.ApplyDeltaPosition();
            }
            else
            {
                UpdateRandomValue(_entity);
            }
            // If the human is already outside the land, it is aimed at the land's center and
            // pushed one step at speed 10. This repeats on later moving frames until its position
            // is inside again.
            if (!_entity.land.IsContain(_entity.move.Position))
            {
                Vector3 temp = _entity.land.center.position - _entity.move.Position;
                _entity.move.SetDirection(temp);
                _entity.move.Speed = 10.0f;
                _entity.move.CalcDeltaPosition();
                _entity.move.ApplyDeltaPosition();
            }
        }
    }

    public override void Exit(Human _entity)
    {
        base.Exit(_entity);
    }

    public override bool OnMessage(Human _target, Retro_Telegram _telegram)
    {
        if (_telegram.msg == Telegram_Human.TELEGRAM_TYPE.DANCE)
        {
            _target.ChangeState(Human_State_Dance.Instance);
            return true;
        }
        return base.OnMessage(_target, _telegram);
    }

    private void UpdateRandomValue(Human _entity)
    {
        _entity.move.Speed = Random.Range(1.0f, 2.0f);
        _entity.move.SetDirection(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f);
    }
}
