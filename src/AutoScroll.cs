/*
 * Snaps a horizontally paged tk2d scroll area to whole pages, plays a slide sound for each page
 * crossed, and commits the page it lands on as the selected theme. The host calls Init once, then
 * UpdateAutoScroll every frame. That method tracks press, drag and release. When the drag slows or
 * the finger lifts, it calls ContainerMove each frame to ease the container toward an integer x.
 * When movement stops on a page that differs from DataManager's address, the theme is set and the
 * success handler fires; a drag in progress fires the cancel handler instead.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AutoScroll 
{
	#region variables

	public tk2dUIScrollableArea scrollableArea;

	public AudioClip themeScrollSoundClip_slide;

	public bool _useAutoScrolling = true;

	/// <summary>
	/// A distance per frame rather than a time: if the container moved less than this, the swipe is
	/// stopped and snapping begins.
	/// </summary>
	private float StartAutoScrollTime = 0.05f;
	///		<music list tab scroll set variables>
	public bool isRightPositioning = false;
	public bool isClickedButton = false;
	private float clickedContainerLocalPosX = 0f;
	private float HandsUpContainerLocalPosX = 0f;
	
	private bool isHandsUp = false;
	
	/// <summary>
	/// Starts at a value the container is unlikely to hold, so the first update counts as movement.
	/// </summary>
	private float prevContainerLocalPosX = -10.0f;
	
	private float percentOne = 0.0f;
	private bool  isAutoPositioning = false;

	private float prevSelectedThemeIndex = 0;

	Vector3 vec3 = Vector3.zero;
	///		</music list tab scroll set variables>
	#endregion

	#region scroll setting variables
	private bool isCalledCancelHandler = false;
	
	
	/// <summary>
	/// Cleared on each press and set again only when a snap lands on a new page; while it is true,
	/// no snapping is started.
	/// </summary>
	public bool isSuccess = true;
	
	public delegate void delegateIsSuccessHandler();
	
	public delegateIsSuccessHandler _delegateIsSuccessHandler;
	public delegateIsSuccessHandler _delegateIsCancelHandler;
	#endregion
	
	#region implements scroll setting
	public void SetSuccessHandler(delegateIsSuccessHandler handler_success, delegateIsSuccessHandler handler_cancel)
	{
		_delegateIsSuccessHandler = handler_success;
		_delegateIsCancelHandler = handler_cancel;
	}
	#endregion

	#region initialize
	public void Init(tk2dUIScrollableArea _scrollableArea, AudioClip _themeScrollSoundClip_slide,
		bool _isMusicListTabScroll = true)
	{
		// Container x is minus the page address, so address 2 sits at x = -2. The sound tracker
		// starts on it.
		prevSelectedThemeIndex = -DataManager.inst.themeAddress;
		scrollableArea = _scrollableArea;

		themeScrollSoundClip_slide = _themeScrollSoundClip_slide;

		GlobalVar.isMusicListTabScroll = _isMusicListTabScroll;
	}
	#endregion

	#region implements
	public void UpdateAutoScroll()
	{
		if (!_useAutoScrolling) {
			return;
		}
		if (isClickedButton) { //In case someone pressed button to scroll the song list.
			return;
		}

		//If scrollableArea is moved to previous page, play sound.
		if (prevSelectedThemeIndex >= scrollableArea.contentContainer.transform.localPosition.x + 0.9f) {

			Debug.Log ("prevSelectedThemeIndex: " + prevSelectedThemeIndex);
			prevSelectedThemeIndex--;
			AudioSystem.inst.PlayEffect_Ex_PlayOneShot ((int)SoundType.effect, themeScrollSoundClip_slide);
		
		//If scrollableArea is moved to next page, play sound.
		} else if (prevSelectedThemeIndex <= scrollableArea.contentContainer.transform.localPosition.x - 0.9f) {

			Debug.Log ("prevSelectedThemeIndex: " + prevSelectedThemeIndex);
			prevSelectedThemeIndex++;
			AudioSystem.inst.PlayEffect_Ex_PlayOneShot ((int)SoundType.effect, themeScrollSoundClip_slide);
		}
		


		// A press stores the starting x and clears isSuccess so that a later release can snap.
		if (Input.GetMouseButtonDown(0))
		{

			isHandsUp = false;
			isSuccess = false;

			clickedContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
			return;

		} else if (prevContainerLocalPosX != scrollableArea.contentContainer.transform.localPosition.x
		           && Input.GetMouseButton(0)) {
			if(_delegateIsCancelHandler != null) {
				
				_delegateIsCancelHandler();
			}
			isCalledCancelHandler = true;
			return;
			
		} else if (Input.GetMouseButtonUp(0)) {
			
			// The release x is compared with the press x to choose the snap direction.
			HandsUpContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
			
			isHandsUp = true;
			
			isCalledCancelHandler = false;
		}
		
		if (prevContainerLocalPosX == scrollableArea.contentContainer.transform.localPosition.x) {
			return;
		}

		float differenceBetweenContainerXPosAndPrevContainerXPos = Mathf.Abs(scrollableArea.contentContainer.transform.localPosition.x 
		                                                   - prevContainerLocalPosX);
		prevContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
		
		if ((differenceBetweenContainerXPosAndPrevContainerXPos < StartAutoScrollTime && !isSuccess) 
		    || (!isSuccess && !isAutoPositioning && isHandsUp)) {

			if(differenceBetweenContainerXPosAndPrevContainerXPos < StartAutoScrollTime) {
				scrollableArea.StopSwipeScroll();
			}
			// The cast truncates toward zero, so for negative x the fraction lies in (-1, 0]; x =
			// -2.3 gives -0.3.
			percentOne = scrollableArea.contentContainer.transform.localPosition.x 
						- (int)scrollableArea.contentContainer.transform.localPosition.x;
			if (percentOne != 0.0f) {
				// After a drag toward larger x, the container stays on the truncated page unless
				// the fraction is below -0.8; otherwise the bar is -0.2. At x = -2.3 (fraction
				// -0.3), a rightward drag snaps to -2 and a leftward drag snaps to -3.
				if (HandsUpContainerLocalPosX > clickedContainerLocalPosX) {
					if (percentOne >= -0.8f) {
						ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
					}
					else {
						ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
					}
				}
				else {
					if (percentOne >= -0.2f) {
						ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
					}
					else {
						ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
					}
				}
			}
		} else if (isAutoPositioning) {

			if (isRightPositioning) {
				ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
			}
			else {
				ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
			}
			
		} else if (isSuccess) {
			isAutoPositioning = false;
		}
		
		isHandsUp = false;
	}

	/// <summary>
	/// Moves x at 3 units per second toward curIndex + addPos, decreasing when MovePrevPage is
	/// true, and clamps once it reaches or passes the target. With curIndex -2, addPos -1 and x
	/// -2.3, x falls each frame until it is set to -3.
	/// </summary>
	public void ContainerMove(bool MovePrevPage, int curIndex, int addPos)
	{
		vec3 = scrollableArea.contentContainer.transform.localPosition;
		
		if (MovePrevPage) {
			isRightPositioning = true;
			if (vec3.x - curIndex > addPos) {
				vec3 = new Vector3(vec3.x - 3.0f * Time.deltaTime * 1.0f, vec3.y, vec3.z);
				isAutoPositioning = true;
			}
			else {
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
			}
			// Reaching the target also clears isClickedButton, which lets UpdateAutoScroll run
			// again.
			if (vec3.x - curIndex <= addPos) {
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
				isClickedButton = false;
			}
		}
		else {
			isRightPositioning = false;
			if (vec3.x - curIndex < addPos) {
				vec3 = new Vector3(vec3.x + 3.0f * Time.deltaTime * 1.0f, vec3.y, vec3.z);
				isAutoPositioning = true;
			}
			else {
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
			}
			if (vec3.x - curIndex >= addPos) {
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
				isClickedButton = false;
			}
		}

		// Commits only after movement has stopped, and at most once per press.
		if(!isAutoPositioning && !isSuccess) {

			// The page address is the negated x, so x = -3 selects address 3.
			int selectAddress = -(int)vec3.x;
			
			// if theme was changed
			
			if(selectAddress != DataManager.inst.themeAddress)
			{
				
				isSuccess = true;
				
				DataManager.inst.SetThemeIdxFromAddress(selectAddress);
				
				Debug.Log("AutoScroll.ContainerMove() called! DataManager.inst.themeIdx = " + DataManager.inst.themeIdx);

				// Outside the music list tab, the lobby slot plays the clip named after the new
				// theme index.
				if(!GlobalVar.isMusicListTabScroll) {
					AudioSystem.inst.PlayEffect_Ex((int)SoundType.lobby, AssetLoadManager.inst.loaderAudioClip.clipManager.GetClip(DataManager.inst.themeIdx.ToString()));
				}
				
				if(_delegateIsSuccessHandler != null)
				{
					
					_delegateIsSuccessHandler();
				}
				
			}

		}
		scrollableArea.contentContainer.transform.localPosition = vec3;

		// vec3 is scratch state, reset after it is written to the container.
		vec3 = Vector3.zero;
	}
	#endregion
}
