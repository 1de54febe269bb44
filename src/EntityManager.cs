using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the FSM entities, so that telegrams can find their receiver by ID. Destroyed
/// entities are skipped.
/// </summary>
public class EntityManager
{
	private static EntityManager _Instance;
	public static EntityManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new EntityManager();
			}
			return _Instance;
		}
	}

	private List<MonoBehaviour> entities = new List<MonoBehaviour>();
	private int lastID = 0;

	public void RegisterEntity(MonoBehaviour entity)
	{
		if (entity != null && !entities.Contains(entity))
		{
			entities.Add(entity);
		}
	}

	public void RemoveEntity(MonoBehaviour entity)
	{
		entities.Remove(entity);
	}

	/// <summary>A new entity ID: 1, 2, 3...</summary>
	public int NextID()
	{
		return ++lastID;
	}

	/// <summary>The first live entity with that ID, or null.</summary>
	public Retro_BaseGameEntity GetEntityFromID(int id)
	{
		entities.RemoveAll(e => e == null);
		foreach (MonoBehaviour entity in entities)
		{
			Retro_BaseGameEntity e = entity as Retro_BaseGameEntity;
			if (e != null && e.ID == id)
			{
				return e;
			}
		}
		return null;
	}

	/// <summary>Every live entity that can receive telegrams.</summary>
	public List<Retro_BaseGameEntity> GetAllEntities()
	{
		entities.RemoveAll(e => e == null);
		List<Retro_BaseGameEntity> list = new List<Retro_BaseGameEntity>();
		foreach (MonoBehaviour entity in entities)
		{
			Retro_BaseGameEntity e = entity as Retro_BaseGameEntity;
			if (e != null)
			{
				list.Add(e);
			}
		}
		return list;
	}
}
