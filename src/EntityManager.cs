/*
 * Creates entities through their parameterless constructors and queues entities passed to
 * AddEntity in add_list.
 */
using Dorrimex;
using System;
using System.Collections.Generic;

public class EntityManager : Singleton<EntityManager>
{
    private HashSet<IEntity> entities = new HashSet<IEntity>();

    private List<IEntity> add_list = new List<IEntity>();

    public T CreateEntity<T>() where T : IEntity
    {
        return Activator.CreateInstance<T>();
    }

    public void AddEntity(IEntity entity)
    {
        add_list.Add(entity);
    }
}
