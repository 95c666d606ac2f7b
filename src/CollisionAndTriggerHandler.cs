/*
 * Fires an inspector-set UnityEvent the first time an object with the configured tag enters this
 * trigger or collides with this object, then optionally schedules destruction of the other object,
 * this object, or both, after set delays. Trigger and collision paths are independent, each with
 * its own enable flag and settings, and each clears its flag so it runs only once until
 * re-enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionAndTriggerHandler : MonoBehaviour
{
    [Header("Collision")]
    [Tooltip("Should be checked for working of collision")]
    public                    bool       isCollisionToBeCalled;
    [Space]
    public                    bool       isScriptedObjectDestroyAfterCollision;
    public                    float      scriptedObjectDestroyAfterColliderTime;
    [Space]
    public                    bool       isCollidedObjectDestroyAfterCollision;
    public                    float      collidedObjectDestroyAfterColliderTime;
    [Space]
    public                    UnityEvent collisionCallBack;

    [Header("Trigger")]
    [Tooltip("Should be checked for working of trigger")]
    public                    bool       isTriggerToBeCalled;
    [Space]
    public                    bool       isScriptedObjectDestroyAfterTrigger;
    public                    float      scriptedObjectDestroyAfterTriggerTime;
    [Space]
    public                    bool       isTriggeredObjectDestroyAfterTrigger;
    public                    float      triggeredObjectDestroyAfterTriggerTime;
    [Space]
    public                    UnityEvent triggerCallBack;
    [Header("Settings")]
    public                    string     comparingTag = "Player";

    private void OnTriggerEnter(Collider collider)
    {
        if (isTriggerToBeCalled && collider.gameObject.CompareTag(comparingTag))
        {
            Debug.Log("Trigger Called");
            // Cleared before the callback runs, so a callback that leads to another enter event on
            // this object does not fire it a second time.
            isTriggerToBeCalled = false;
            triggerCallBack.Invoke();
            if (isTriggeredObjectDestroyAfterTrigger)
                Destroy(collider.gameObject, triggeredObjectDestroyAfterTriggerTime);
            if (isScriptedObjectDestroyAfterTrigger)
                Destroy(gameObject, scriptedObjectDestroyAfterTriggerTime);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isCollisionToBeCalled && collision.gameObject.CompareTag(comparingTag))
        {
            Debug.Log("Collision called");
            isCollisionToBeCalled = false;
            collisionCallBack.Invoke();
            if (isCollidedObjectDestroyAfterCollision)
                Destroy(collision.gameObject, collidedObjectDestroyAfterColliderTime);
            if (isScriptedObjectDestroyAfterCollision)
                Destroy(gameObject, scriptedObjectDestroyAfterColliderTime);
        }
    }
}
