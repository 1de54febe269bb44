/*
 * Clones the template human ten times, initializes each clone, and then hides the template.
 */
using UnityEngine;

public class Retro_FSM_test : MonoBehaviour
{
	public Retro_Human human1;
	public Retro_Human human2;
	private int create_pool = 10;

	private void Start()
	{
		CreateHuman();
	}

	private void CreateHuman ()
	{
		for (int i = 0; i < create_pool; i++)
		{
			Retro_Human human = Instantiate(human1, human1.transform.position, human1.transform.rotation) as Retro_Human;
			human.Init();
		}

		human1.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			// Sends an immediate telegram from sender 0 to receiver 1 with message 0; key 2 sends
			// message 1 instead.
			Retro_MessageDispatcher.Instance.DispatchMessage(0.0f,
				0,
				(int)1,
				(int)0,
				null);
		}

		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Retro_MessageDispatcher.Instance.DispatchMessage(0.0f,
				0,
				(int)1,
				(int)1,
				null);
		}
	}
}
