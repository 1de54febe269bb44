// The game's own networking library (missing from the first commit): hidden object whose Update hands received packets and disconnects to the game on the main thread.
using UnityEngine;

namespace BRIVONOR
{
	public class NetworkPump : MonoBehaviour
	{
		void Update()
		{
			Network.Instance.Pump();
		}
	}
}
