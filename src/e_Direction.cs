// Written from its callers: scroll direction of FlowingBoard.

public enum e_Direction
{
	moveLeft,
}
