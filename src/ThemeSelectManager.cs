/*
 * Plays a back effect, then alternates a theme-mover animation between moving right and moving
 * left on each MoveTheme call. isFirstTheme tracks which of the two plays next.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ThemeSelectManager : MonoBehaviour
{
	private const string animRight = "Lobby_SelectTheme_MoveRight";

	private const string animLeft = "Lobby_SelectTheme_MoveLeft";

	public Animation moverAnim;

	private bool isFirstTheme = true;

	public void MoveTheme()
	{
		MainSystemManager.Instance.PlayEffect_Back();
		if (this.isFirstTheme)
		{
			this.moverAnim.Stop();
			this.moverAnim.Play(animRight);
			this.isFirstTheme = false;
		}
		else
		{
			this.moverAnim.Stop();
			this.moverAnim.Play(animLeft);
			this.isFirstTheme = true;
		}
	}
}
