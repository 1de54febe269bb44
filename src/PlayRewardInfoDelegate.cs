/// <summary>
/// What the walking pig of the play-reward screen asks of PlayRewardInfo.
/// </summary>
public interface PlayRewardInfoDelegate
{
	float getMoveLimit(bool isRight);
	void EndMove();
	void setPigDirection(bool isRight);
}
