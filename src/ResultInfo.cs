/// <summary>
/// Holds judgement arrays and score parts as plain fields; nothing here computes or checks them.
/// </summary>
public class ResultInfo
{
	public int[] judgement;
	public int[] serverJudge;
	public long score { set; get; }
	public long noteScore { set; get; }
	public long feverScore { set; get; }
	public long goldScore { set; get; }
	public long levelScore { set; get; }
	public int maxCombo { set; get; }
}
