// The start (not Unity): the friends popup's prefab as its Inspector sets it — each tab with its own list under its body, the list lengths.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// FRIENDS_POPUP: the four tabs on children of their own, each list (a FriendsListScrollController with its row
	/// template and scroll area) under the body its tab shows and hides, and the search field's own label. The
	/// placeholder rules alone would give the tabs one list and one text between them.
	/// </summary>
	public static class FriendsPrefab
	{
		/// <summary>Rows a list shows at most: the friend maximum (txtFriendsMAX_COUNT).</summary>
		const int MaxListCount = 50;

		public static void Build()
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/" + MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);

			FriendsList list = Tab<FriendsList>(prefab);
			list.friendsListScrollController = List(list.friendsListScrollController, list.objBody);

			FriendsRequest request = Tab<FriendsRequest>(prefab);
			request.friendsListScrollController = List(request.friendsListScrollController, request.objBody);

			FriendsSearch search = Tab<FriendsSearch>(prefab);
			search.friendsListScrollController = List(search.friendsListScrollController, search.objBody);
			search.uiTextInput.inputLabel = search.uiTextInput.transform.Find("inputLabel").gameObject.AddComponent<UnityEngine.UI.Text>();

			Tab<FriendsReward>(prefab);
			prefab.AddComponent<Friends>();
		}

		/// <summary>A tab on a child of the popup's own, which the popup's Friends finds.</summary>
		static T Tab<T>(GameObject prefab) where T : Component
		{
			GameObject go = Headless.CreateRoot(typeof(T).Name);
			go.transform.parent = prefab.transform;
			return go.AddComponent<T>();
		}

		/// <summary>The tab's list, made under its body in place of the shared one.</summary>
		static FriendsListScrollController List(FriendsListScrollController shared, GameObject body)
		{
			Object.DestroyImmediate(shared.gameObject);
			FriendsListScrollController scroll = body.transform.Find("friendsListScrollController").gameObject.AddComponent<FriendsListScrollController>();
			scroll.__MAX_LIST_COUNT = MaxListCount;
			return scroll;
		}
	}
}
