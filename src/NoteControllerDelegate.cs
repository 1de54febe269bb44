using UnityEngine;

/// <summary>
/// What NoteController reports to the game screen: judgements, score and gold, and pause state.
/// </summary>
public interface NoteControllerDelegate
{
	void OnJudgedNote(int index, NOTE_TYPE noteType, JUDGEMENT_TYPE judgementType, float noteScoreRate, Vector3 pos);
	void ScoreRender_NoteScore(long value);
	void ScoreRender_GoldScore(long value);
	void Rebirth();
	void IsPause();
	void IsResume();
}
