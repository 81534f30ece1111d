/*
 * Maps ID strings to HandlerData holding a TaskCompletionSource. Get returns that task, so a
 * caller may ask for an object before or after it is registered, and the task completes on
 * registration. Both Get and registration create the handler when it is missing. Deregistering
 * drops the entry; a later registration makes a fresh handler, which does not complete tasks
 * handed out earlier.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;


public class IdentityManager : Singleton<IdentityManager>
{

    public class HandlerData
    {
        public GameObject obj;
        public TaskCompletionSource<GameObject> taskCompletion = new TaskCompletionSource<GameObject>();


        public void SetResult(GameObject gameObject)
        {
            // On re-registration the completed source is replaced, because completing it twice
            // would throw. Earlier awaiters keep the old object, and later Get calls see the new
            // one.
            if(taskCompletion.Task.IsCompleted)
            {
                taskCompletion = new TaskCompletionSource<GameObject>();
            }
            taskCompletion.SetResult(gameObject);
            obj = gameObject;
        }
    }

    Dictionary<string, HandlerData> handlers = new Dictionary<string, HandlerData>();

    public IdentityManager()
    {

    }

    public void RegisterIdentity(Identity identity,GameObject gameObject)
    {
        var handler = GetHandler(identity.ID);
        handler.SetResult( gameObject);

    }

    public void RegisterIdentity(string identity, GameObject gameObject)
    {
        var handler = GetHandler(identity);
        handler.SetResult(gameObject);

    }

    /// <summary>
    /// Tasks still pending for this ID are not completed here.
    /// </summary>
    public void DeregisterIdentity(string identity)
    {
        if(handlers.ContainsKey(identity))
        {
            handlers.Remove(identity);
        }
       
    }

    public void DeregisterIdentity(Identity identity)
    {
        DeregisterIdentity(identity.ID);
    }

    public HandlerData GetHandler(string identity)
    {
        if (!handlers.ContainsKey(identity))
        {
            handlers.Add(identity, new HandlerData());
        }
        return handlers[identity];
    }

    public Task<GameObject> Get(Identity identity)
    {
        return GetHandler(identity.ID).taskCompletion.Task;
    }

    public Task<GameObject> Get(string identity)
    {

        return GetHandler(identity).taskCompletion.Task;
    }

}
