// Stand-in for the Unity engine (headless): Input, fed by Headless.KeyDown/KeyUp/Touch and applied once per frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only four phases exist here; Unity's TouchPhase also has Canceled.
	/// </summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3
	}

	/// <summary>
	/// Only position and phase exist here; Unity's Touch also carries fingerId, deltaPosition,
	/// tapCount and more.
	/// </summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal enum EventKind
		{
			KeyDown,
			KeyUp,
			TouchDown,
			TouchUp
		}

		internal struct Event
		{
			public EventKind kind;
			public KeyCode key;
			public float x;
			public float y;

			public Event(EventKind kind, KeyCode key, float x, float y)
			{
				this.kind = kind;
				this.key = key;
				this.x = x;
				this.y = y;
			}
		}

		static readonly object feedLock = new object();
		static List<Event> feed = new List<Event>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> downNow = new HashSet<KeyCode>();
		static HashSet<KeyCode> upNow = new HashSet<KeyCode>();
		static bool touching;
		static bool touchBegan;
		static bool touchEnded;
		static Vector2 touchPos;
		static bool touchMoved;

		internal static void Feed(Event e)
		{
			lock (feedLock)
			{
				feed.Add(e);
			}
		}

		internal static void Reset()
		{
			lock (feedLock)
			{
				feed = new List<Event>();
			}
			held = new HashSet<KeyCode>();
			downNow = new HashSet<KeyCode>();
			upNow = new HashSet<KeyCode>();
			touching = false;
			touchBegan = false;
			touchEnded = false;
			touchMoved = false;
			touchPos = new Vector2(0f, 0f);
		}

		// Applies the queued events; an event that would undo one already applied this frame waits for the next frame.
		internal static void Step()
		{
			downNow.Clear();
			upNow.Clear();
			touchBegan = false;
			touchEnded = false;
			touchMoved = false;
			lock (feedLock)
			{
				int used = 0;
				bool touchChanged = false;
				HashSet<KeyCode> changed = new HashSet<KeyCode>();
				foreach (Event e in feed)
				{
					if (e.kind == EventKind.KeyDown || e.kind == EventKind.KeyUp)
					{
						if (changed.Contains(e.key))
						{
							break;
						}
						changed.Add(e.key);
						if (e.kind == EventKind.KeyDown && !held.Contains(e.key))
						{
							held.Add(e.key);
							downNow.Add(e.key);
						}
						else if (e.kind == EventKind.KeyUp && held.Contains(e.key))
						{
							held.Remove(e.key);
							upNow.Add(e.key);
						}
					}
					else
					{
						Vector2 p = new Vector2(e.x, e.y);
						if (e.kind == EventKind.TouchDown)
						{
							if (!touching)
							{
								if (touchChanged)
								{
									break;
								}
								touching = true;
								touchBegan = true;
								touchChanged = true;
							}
							else if (p != touchPos)
							{
								touchMoved = true;
							}
							touchPos = p;
						}
						else if (touching)
						{
							if (touchBegan)
							{
								break;
							}
							touching = false;
							touchEnded = true;
							touchChanged = true;
							touchPos = p;
						}
					}
					used++;
				}
				feed.RemoveRange(0, used);
			}
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return downNow.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return upNow.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 reads the single touch, so buttons 1 and 2 are always false here,
			// while Unity reports the right and middle mouse buttons.
			return button == 0 && touching;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && touchBegan;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && touchEnded;
		}

		public static Vector3 mousePosition
		{
			get { return new Vector3(touchPos.x, touchPos.y, 0f); }
		}

		public static int touchCount
		{
			get { return touching || touchEnded ? 1 : 0; }
		}

		/// <summary>
		/// The index is ignored and the one touch is always returned; Unity throws for an index
		/// outside touchCount.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			Touch t = new Touch();
			t.position = touchPos;
			if (touchBegan)
			{
				t.phase = TouchPhase.Began;
			}
			else if (touchEnded)
			{
				t.phase = TouchPhase.Ended;
			}
			else if (touchMoved)
			{
				t.phase = TouchPhase.Moved;
			}
			else
			{
				t.phase = TouchPhase.Stationary;
			}
			return t;
		}

		public static Touch[] touches
		{
			get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; }
		}
	}
}
